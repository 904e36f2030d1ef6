using UnityEngine;

//! インゲーム共通定義
public class InGameDefine
{
	//! マスのイベントタイプ( FieldCell.m_CellEventType : 0 は未設定 )
	public enum EEVENT
	{
		/// <summary>
		/// Starts at 1 so that 0 can mean an unset cell; ITEM is 2, BATTLE 3, and so on through
		/// HEAL at 6.
		/// </summary>
		NON = 1,		//!< 空マス
		ITEM,			//!< アイテム
		BATTLE,			//!< 敵
		TRAP,			//!< 罠
		KEY,			//!< 鍵
		HEAL,			//!< 回復の泉
	}

	public static readonly Vector3 VECTOR_EMPHASIS		= new Vector3(0.0f, 0.02f, 0.0f);	//!< マスの縁の強調表示：パネルの上に浮かせる
	public static readonly Vector3 VECTOR_SHAKE_MIDDLE	= new Vector3(0.4f, 0.4f, 0.0f);	//!< カメラシェイク幅：中
	public static readonly Vector3 VECTOR_SHAKE_LARGE	= new Vector3(0.8f, 0.8f, 0.0f);	//!< カメラシェイク幅：大
}
