using UnityEngine;
using System.Runtime.InteropServices; // DllImport用

/// <summary>
/// インプットマネージャー.
/// </summary>
public class InputTutorialManager : InputManager {

	// インスタンス保存用変数
	//STATIC変数
	[HideInInspector]
	public static InputTutorialManager Instance = null;

	/// <summary>
	/// 初期化呼び出し.
	/// </summary>
	protected override void Awake () {
		base.Awake();

		// インスタンス判定
		if(Instance == null)
		{
			// シングルトンインスタンスの作成
			Instance = this;
		}
		else
		{
			// 削除させる
			Destroy(this.gameObject);
		}

		// This layer is blocked while the 2D, 3D or dialog layer has a touched object.
		m_InputManagerType	 = INPUT_TYPE.INPUT_TYPE_TUTORIAL;
	}

	// Use this for initialization
	protected override void Start () {
		base.Start();
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		if(Instance == this)
		{
			Instance = null;
		}
		Debug.Log ("Singleton Instance Destroy! [ " + this.gameObject.name + " ] ");
	}

	// Update is called once per frame
	public override void Update () {
		// The camera is read every frame, so a scene can swap InputParam.m_CameraTutorial at any
		// time; a null camera keeps the old one.
		Camera	Camera = InputParam.m_CameraTutorial;
		if(Camera != m_HitCheckCamera)
		{
			SetupCamera(Camera);
		}

		// The camera must be set before base.Update, which raycasts from it.
		base.Update();
	}

	public void CalahCall()
	{
	}
}
