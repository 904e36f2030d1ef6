//! @file DialogUnitStatus.cs
//! @brief ユニット情報ダイアログパラメータ
using UnityEngine;


/// <summary>
/// ユニット情報ダイアログパラメータデータ
/// </summary>
[System.Serializable]
public class DialogUnitStatus
{
	public string	caption_message;
	public ServerDataDefine.PacketStructUnit	unit_status;
	/// <summary>
	/// Null by default, set by InitParam.
	/// </summary>
	public ServerDataDefine.PacketStructFriend	friend_status;				// フレンドかどうか

	public string 	main_message;

	public string 	button_message1;
	/// <summary>
	/// Buttons 1 and 2 default to yellow and button 3 to red, with every button SE set to SE_NONE.
	/// </summary>
	public Color	button_color1;
	public SEID		button_se1;

	public string 	button_message2;
	public Color	button_color2;
	public SEID		button_se2;

	public string 	button_message3;
	public Color	button_color3;
	public SEID		button_se3;
	
	/// <summary>
	/// The back button defaults to enabled, with SE_NONE.
	/// </summary>
	public bool		backbutton_enable;
	public SEID		backbutton_se;

	/// <summary>
	/// The wall and the tutorial arrow both default to off.
	/// </summary>
	public bool		wall_enable;		// SafetyWall
	public bool		tutorial_arrow;		// チュートリアルの矢印を追加

	//コンストラクタ
	public DialogUnitStatus() {
		// The constructor calls InitParam, so a new instance starts with empty strings, null
		// packets, the default colors and SE_NONE.
		InitParam ();
	}
	//!< パラメータの初期化
	public void InitParam()
	{
		// Also callable on an existing instance to reset every field to these defaults.
		caption_message = string.Empty;
		unit_status = null;
		friend_status = null;

		main_message 	= string.Empty;
		button_message1 = string.Empty;
		button_color1	= ColorUtil.COLOR_YELLOW;
		button_se1 		= SEID.SE_NONE;

		button_message2 = string.Empty;
		button_color2	= ColorUtil.COLOR_YELLOW;
		button_se2  	= SEID.SE_NONE;

		button_message3 = string.Empty;
		button_color3	= ColorUtil.COLOR_RED;
		button_se3  	= SEID.SE_NONE;
		
		backbutton_enable	= true;
		backbutton_se		= SEID.SE_NONE;

		wall_enable			= false;	// SafetyWall
		tutorial_arrow		= false;	// チュートリアルの矢印を追加
	}
}
