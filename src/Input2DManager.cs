/*
 * Input manager for the 2D layer, held as a single static instance that follows whichever camera
 * InputParam currently assigns to 2D.
 */
using UnityEngine;

public class Input2DManager : InputManager {
	[HideInInspector]
	public static Input2DManager Instance = null;

	protected override void Awake(){
		base.Awake ();
		// A later copy destroys its own GameObject, so the first instance is kept.
		if( Instance == null ){
			Instance = this;
		}else{
			Destroy( this.gameObject );
		}
		
		m_InputManagerType = INPUT_TYPE.INPUT_TYPE_2D;
	}
	
	// Use this for initialization
	protected override void Start () {
		base.Start ();
	}
	
	protected override void OnDestroy(){
		base.OnDestroy ();
		// This check keeps a destroyed duplicate from clearing the live instance.
		if( Instance == this ){
			Instance = null;
		}
		
		Debug.Log("Singleton Instance Destroy! [ "+ this.gameObject.name + " ] ");
	}
	
	// Update is called once per frame
	public override void Update () {
		Camera cCurrentCamera = InputParam.m_Camera2D;
		// The camera is rebound before base.Update, so hit checks use the current camera.
		if( m_HitCheckCamera != cCurrentCamera ){
			SetupCamera(cCurrentCamera);
		}
		
		base.Update ();
		
	}
	
	public void CalahCall ()
	{

	}
}
