using UnityEngine;

/// <summary>
/// ローカルSave系定義.
/// </summary>
public static class LocalSaveDefine
{
    /// <summary>
    /// BGMオプションオフ.
    /// </summary>
    public const int    OPTION_BGM_OFF                  = 0;
    
    /// <summary>
    /// BGMオプションオン.
    /// </summary>
    public const int    OPTION_BGM_ON                   = 1;

    /// <summary>
    /// SEオプションオフ.
    /// </summary>
    public const int    OPTION_SE_OFF                   = 0;

    /// <summary>
    /// SEオプションオン.
    /// </summary>
    public const int    OPTION_SE_ON                    = 1;

	/// <summary>
	/// ボイスオプションオン.
	/// </summary>
	public const int    OPTION_VOICE_ON                 = 0;
	
	/// <summary>
	/// ボイスオプションオフ.
	/// </summary>
	public const int    OPTION_VOICE_OFF                = 1;

    /// <summary>
    /// ガイドオプションオフ.
    /// </summary>
    public const int    OPTION_GUIDE_OFF                = 0;

    /// <summary>
    /// ガイドオプションオン.
    /// </summary>
    public const int    OPTION_GUIDE_ON                 = 1;

    /// <summary>
    /// ＴＩＰＳオプションオン.
    /// </summary>
    public const int    OPTION_TIPS_ON                  = 0;

    /// <summary>
    /// ＴＩＰＳオプションオフ.
    /// </summary>
    public const int    OPTION_TIPS_OFF                 = 1;

	/// <summary>
	/// オプション通知オン.
	/// </summary>
	public const int OPTION_NOTIFICATION_ON	= 0;

	/// <summary>
	/// オプション通知オフ.
	/// </summary>
	public const int OPTION_NOTIFICATION_OFF = 1;
	
	/// <summary>
	/// カジノ更新のお知らせ
	/// </summary>
	public const int NOTIFICATION_CASINO_ON = 0;

	/// <summary>
	/// カジノ更新のお知らせ
	/// </summary>
	public const int NOTIFICATION_CASINO_OFF = 1;
	
	/// <summary>
	/// イベント更新のお知らせ
	/// </summary>
	public const int NOTIFICATION_EVENT_ON = 0;

	/// <summary>
	/// イベント更新のお知らせ
	/// </summary>
	public const int NOTIFICATION_EVENT_OFF = 1;

	/// <summary>
	/// 聖石大戦更新のお知らせ
	/// </summary>
	public const int NOTIFICATION_SEISEKIDEN_ON = 0;

	/// <summary>
	/// 聖石大戦更新のお知らせ
	/// </summary>
	public const int NOTIFICATION_SEISEKIDEN_OFF = 1;

	/// <summary>
	/// ログインボーナス更新のお知らせ
	/// </summary>
	public const int NOTIFICATION_LOGIN_BONUS_ON = 0;

	/// <summary>
	/// ログインボーナス更新のお知らせ
	/// </summary>
	public const int NOTIFICATION_LOGIN_BONUS_OFF = 1;

	/// <summary>
	/// スタミナ回復のお知らせ
	/// </summary>
	public const int NOTIFICATION_STAMINA_MAX_ON = 0;

	/// <summary>
	/// スタミナ回復のお知らせ
	/// </summary>
	public const int NOTIFICATION_STAMINA_MAX_OFF = 1;
}
