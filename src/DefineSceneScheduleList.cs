/// <summary>
/// シーン定義.
/// </summary>
public enum ESCENE {
	//更新なし.
	eSCENE_REFRESH			= 0,

	//逃げ出し用.
	eSCENE_OUTSET			= 1,
	
	//常駐.
	eSCENE_RESIDENT			= 2,
	
	//常駐：数字ついてる.
	eSCENE_RESIDENT_00		= 3,
	/// <summary>
	/// Numbered resident scenes continue the explicit run: 00 to 02 take 3 to 5.
	/// </summary>
	eSCENE_RESIDENT_01		= 4,
	eSCENE_RESIDENT_02		= 5,
	
	//常駐：チュートリアル.
	eSCENE_RESIDENT_TUTORIAL	= 6,

	//タイトル.
	eSCENE_TITLE			= 7,
	
	//メインメニュー.
	eSCENE_MAINMENU			= 8,
	
	//ゲーム.
	eSCENE_GAMEMAIN			= 9,
	
	//エディター.
	eSCENE_EDITOR_MAINMENU	= 10,
	/// <summary>
	/// The editor scenes take 10 and 11.
	/// </summary>
	eSCENE_EDITOR_TUTORIAL	= 11,
	
	//デバッグ.
	eSCENE_RESIDENT_DEBUG	= 12,
	
	/// <summary>
	/// eSCENE_MAX is implicit and comes out at 13, one past the last explicit value. It equals the
	/// scene count only while values stay contiguous from 0.
	/// </summary>
	eSCENE_MAX,				//最大数.
}
/// <summary>
/// スキルの種類.
/// </summary>
public enum ESKILLTYPE {
	//アクション（長押し）.
	eACTIVE,
	
	//リーダースキル.
	eLEADER,
	
	//パッシブ.
	ePASSIVE,

	// リミットブレイクスキル.
	eLIMITBREAK,

	// ブーストスキル.
	eBOOST,

	// リンクスキル.
	eLINK,

	// リンクパッシブスキル.
	eLINKPASSIVE,

	// 敵専用スキル.
	eENEMY
}
