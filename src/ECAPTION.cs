using UnityEngine;

public enum	ECAPTION
{
	/// <summary>
	/// eNONE is zero, the value a new caption field holds.
	/// </summary>
	eNONE		=        0,
	eACTIVESKILL	,	//! アクティブスキル発動用
	ePASSIVESKILL	,	//! パッシブスキル発動用
	eLEADERSKILL    ,   //! リーダースキル発動用
	eLBSSKILL       ,   //! LBSスキル発動用.

	eBOOSTSKILL     ,   //! ブーストスキル発動時.
	eLINKSKILL		,	//! リンクスキル発動用
	eLINKPASSIVE	,	//! リンクパッシブ発動用

	ePLAYERPHASE    ,   //! プレイヤーターン開始.
	eENEMYPHASE     ,   //! 敵ターン開始.

	
}
