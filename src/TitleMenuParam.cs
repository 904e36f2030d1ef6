
/// <summary>
/// TitleMenu内の各画面間通信で一時的に使用するパラメータ
/// </summary>
public static class TitleMenuParam
{
	/// <summary>
	/// Static flags that menu pages use to hand results to each other. They keep their values until
	/// ParamReset is called.
	/// </summary>
	public static bool m_PageCheckLogoWait			= false;
	public static bool m_PageCheckOnlineMode		= false;
	public static bool m_PageCheckUserAuthentication= false;
	public static bool m_PageCheckLoadMasterData	= false;
	public static bool m_PageCheckLoadAssetBundle	= false;
	public static bool m_PageCheckLoadStoreProduct	= false;
	public static bool m_PageCheckAppVersionUp		= false;
	public static bool m_PageCheckRestore			= false;
	public static bool m_PageCheckWaitInput			= false;
	public static bool m_RestoreRecovery			= false;
	/// <summary>
	/// Null after a reset; holds the quest build data while a restore is being handled.
	/// </summary>
	public static ServerDataDefine.PacketStructQuestBuild	m_RestoreQuestBuild = null;
	public static bool m_TitleDataTransferExecTransition	= false;
	public static bool m_TitleDataTransferGoogle = false;

	/// <summary>
	/// パラメータリセット
	/// </summary>
	public static void ParamReset()
	{
		// Puts every field back to its initial value. A field added to this class must also be
		// cleared here, or it will carry over between runs of the menu.
		m_PageCheckLogoWait				= false;
		m_PageCheckOnlineMode			= false;
		m_PageCheckUserAuthentication	= false;
		m_PageCheckLoadMasterData		= false;
		m_PageCheckLoadAssetBundle		= false;
		m_PageCheckLoadStoreProduct		= false;
		m_PageCheckAppVersionUp			= false;
		m_PageCheckRestore				= false;
		m_PageCheckWaitInput			= false;
		m_RestoreRecovery				= false;
		m_RestoreQuestBuild				= null;
		m_TitleDataTransferExecTransition = false;
		m_TitleDataTransferGoogle = false;
	}
}
