using UnityEngine;

/// <summary>
/// 全体共通定義
/// </summary>
public static class GlobalDefine
{
	public static readonly Vector3	VECTOR_ZERO		= new Vector3(0.0f, 0.0f, 0.0f);
	public static readonly Vector3	VECTOR_ONE		= new Vector3(1.0f, 1.0f, 1.0f);

	/// <summary>
	/// Party slots in a quest: four members and the helper.
	/// </summary>
	public const int				MAX_PLAYER_CHARA_SLOT	= 5;

	// 外部リンク
	public const string	WEB_LINK_INFORMATION		= "http://www.game.example/info/index.html";
	public const string	WEB_LINK_SUPPORT			= "http://www.game.example/support/index.html";
	public const string	WEB_LINK_TRANSFER_INFO		= "http://www.game.example/info/transfer.html";
	public const string	WEB_LINK_PLAYSTORE			= "http://store.example/app/details";
	public const string	WEB_LINK_PLAYSTORE_REVIEW	= "http://store.example/app/details?review=1";

	public enum eFlag
	{
		OFF = 0,
		ON = 1,
	}

	/// <summary>
	/// CharaUtil.GetStatusValue kinds; BASE_MP is the experience a unit gives when fed to another.
	/// </summary>
	public enum UNIT_PARAM_TYPE
	{
		BASE_MP = 1,
	}
}
