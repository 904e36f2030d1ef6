using UnityEngine;

//! プレイヤーのクリアフラグをどのタイミングで消すか。
public enum	EBOOST_CLEAR_MODE
{
	/// <summary>
	/// eNORMAL is zero, so an unset mode uses the every-third-battle rule.
	/// </summary>
	eNORMAL		= 0,	//! ３戦闘毎にプレイヤーのクリアフラグを削除する。
	eCLEAR			,	//! クリア判定毎にプレイヤーのクリアフラグを削除する。
	eALL            ,	//! 一切フラグを削除しない。
}
