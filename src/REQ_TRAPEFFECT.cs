using UnityEngine;

//! パネル（罠）効果の演出リクエスト
public enum REQ_TRAPEFFECT
{
	/// <summary>
	/// Zero means no request, so a cleared field asks for no effect.
	/// </summary>
	NONE = 0,		//!< リクエスト無し
	GOOD,			//!< 良い効果
	BAD,			//!< 悪い効果
}
