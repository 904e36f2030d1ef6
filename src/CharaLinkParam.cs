/*
 * Holds a linked character's ID, level, boosted attack and HP, and link points, and fetches that
 * character's master data by ID when Setup runs.
 */
using System;

[System.Serializable]
public class CharaLinkParam {

	public uint m_CharaID; // キャラ共有しているキャラのキャラID

	public int m_CharaLv; // そのキャラのレベル

	public int m_CharaPlusPow; // そのキャラの+付きの攻撃力

	public int m_CharaPlusHP; // そのキャラの+付きのHP

	public int m_CharaLinkPoint; // そのキャラの共有ポイント

    public MasterDataParamChara m_cCharaMasterDataParam;
    public bool m_bHasCharaMasterDataParam;

	// コンストラクタ
	public CharaLinkParam ()
	{

	}

	// セットアップ関数
	public void Setup( uint unLinkID = 0, int unLinkLv = 0, int unLinkPlusPow = 0, int unLinkPlusHP = 0, int unLinkPoint = 0 ) {

		// Every argument defaults to 0, so Setup() with no arguments resets all five values.
		m_CharaID 			= unLinkID;
		m_CharaLv 			= unLinkLv;
		m_CharaPlusPow 		= unLinkPlusPow;
		m_CharaPlusHP		= unLinkPlusHP;
		m_CharaLinkPoint	= unLinkPoint;

		m_cCharaMasterDataParam	    = MasterDataUtil.GetCharaParamFromID(m_CharaID);
		// The flag is true only when the lookup returned an object.
		m_bHasCharaMasterDataParam	= (null != m_cCharaMasterDataParam);
			
	}
}
