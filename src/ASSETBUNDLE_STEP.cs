using UnityEngine;

public enum ASSETBUNDLE_STEP
{
	LOAD_INIT		= 0,		//	読み込み前
	LOAD_LOADING		,		//	読み込み中
	LOAD_SUCCESS		,		//	読み込み成功
	LOAD_ERROR			,		//	読み込み失敗

	/// <summary>
	/// MAX is the step count, 4, and must stay last.
	/// </summary>
	MAX				,
}
