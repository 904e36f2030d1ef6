/*
 * Temporarily hides the active 3D objects under the game's 3D root, along with the
 * camera-to-texture group, and later restores them. HidingON records each child it switches off in
 * a fixed array. HidingOFF turns exactly those objects back on and clears the array. A flag makes
 * the calls alternate: a repeated HidingON or an unmatched HidingOFF only logs an error.
 */
using UnityEngine;

//==============================================
// IngameHidingクラス
//==============================================

public class InGameHidingManager : Singleton<InGameHidingManager> {

	//==============================================
	// 定数
	//==============================================
	public const int INGAME_OBJ_MAX = 100; // InGameのオブジェクトの個数、オブジェクトの数が増えたら増やして

	//==============================================
	// パラメータ
	//==============================================

	private bool m_InGameObjHidingON = false;

	/// <summary>
	/// Filled from index 0 by HidingON; null slots mark unused entries, which HidingOFF skips.
	/// </summary>
	private GameObject[] m_InGameObjArray = new GameObject[INGAME_OBJ_MAX];

	//==============================================
	// 関数
	//==============================================


	/// <summary>
	/// 隠す
	/// </summary>
	public void HidingON()
	{
		Debug.Log("Call InGame Hiding On");

		// 隠す状態になっているかのチェック
		if(m_InGameObjHidingON) {
			Debug.LogError ("Already Hiding!!");
			return;
		}

		// 参照があるかのチェック
		if(Singleton<SceneObjReferGameMain>.Instance==null){return;}

		// CameraのTex描画を止める
		UnityUtil.SetObjectEnabled(Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup3DCameraToTex, false);

		// 参照があるかのチェック
		if(Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup3DRoot==null){return;}

		// Counts the recorded objects and is the next free slot in m_InGameObjArray.
		var i=0;
		Transform parent = Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup3DRoot.transform;

		for (int cnt = parent.childCount, i_cnt = 0; i_cnt < cnt; ++i_cnt)
		{
			var trans = parent.GetChild(i_cnt);
			
			if(trans == null) {
				continue;
			}


			var childobj = trans.gameObject;
			
			if(childobj==null) {
				continue;
			}

			// 描画が無効になっているものはチェック対象に加えない
			if(!UnityUtil.ChkObjectEnabled(childobj)) {
				continue;
			}

			// マップは対象にしない
			if(childobj==Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup3DRootMap){
				continue;
			}

			m_InGameObjArray[i] = childobj;

			// RenderTexに描かれているモノは描画をオフにする
			UnityUtil.SetObjectEnabledOnce(m_InGameObjArray[i], false);

			i++;

			// Stops once all INGAME_OBJ_MAX slots are used; any later children stay visible.
			if(m_InGameObjArray.Length <= i) {
				Debug.LogError("HidingObject Buffer Over!!");
				break;
			}

		}


		// 隠す状態のフラグを立てる
		m_InGameObjHidingON = true;
	}


	/// <summary>
	/// 隠していたものを表示する
	/// </summary>
	public void HidingOFF()
	{

		// 隠す状態になっているかのチェック
		if(!m_InGameObjHidingON) {
			Debug.LogError ("Not Hiding!!");
			return;
		}

		Debug.Log("Call InGame Hiding Off");

		// CameraのTex描画をオンにする
		UnityUtil.SetObjectEnabled(Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup3DCameraToTex, true);

		// Listに登録されているものを描画をオンにする


		for(var i = 0; i < m_InGameObjArray.Length; i++) {
			// Each restored slot is cleared, so the array is empty again for the next HidingON.
			if(m_InGameObjArray[i] == null) {
				continue;
			}

			// RenderTexに描かれているモノは描画をオンにする
			UnityUtil.SetObjectEnabledOnce(m_InGameObjArray[i], true);
			m_InGameObjArray[i] = null;
		}

		// 隠す状態のフラグを下げる
		m_InGameObjHidingON = false;

	}


}
