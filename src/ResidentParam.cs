/// <summary>
/// 常駐パラメータ：シーンをまたいで保持する値
/// </summary>
public static class ResidentParam
{
	// 起動後に一度だけ出す画面の表示済みフラグ
	public static bool		m_StartingFirstLoginBonus		= false;
	public static bool		m_StartingFirstInformation		= false;
	public static bool		m_StartingFirstScratch			= false;
	public static bool		m_StartingFirstPresent			= false;
	public static bool		m_StartingFirstTopPage			= false;
	public static uint		m_StartingFirstBeginnerInfo		= 0;

	// 中断復帰
	public static bool		m_QuestRestoreContinue			= false;
	public static bool		m_QuestRestoreReset				= false;

	// エラー・クラッシュ位置ダイアログ
	public static bool		m_OutOfMemoryError				= false;
	public static bool		m_StoreCrashPointDialog			= false;
	public static bool		m_ServerAPICrashPointDialog		= false;

	public static string	m_WebViewInfoURL				= null;
	public static bool		m_AreaSelectTechnicalMode		= false;

	// アチーブメント達成通知
	public static TemplateList<ServerDataDefine.PacketAchievement>	m_AchievementClear = new TemplateList<ServerDataDefine.PacketAchievement>();
	public static int		m_AchievementNewCnt				= 0;
	public static int		m_AchievementRewardCnt			= 0;

	// デバッグオプション
	public static int		m_OptionWorkLoadLevel			= 0;
	public static int		m_OptionCheat					= 0;
	public static int		m_OptionPlayMove				= 0;
	public static int		m_OptionMoveVariation			= 0;
	public static int		m_OptionSPPattern				= 0;
	public static int		m_OptionSPRecovery				= 0;
	public static int		m_OptionBattlePlayType			= 0;
	public static int		m_OptionBattleSkillChk			= 0;
	public static int		m_OptionBattleLayout			= 0;
	public static int		m_OptionBattleCostExpression	= 0;
	public static int		m_OptionWall					= 0;
	public static int		m_OptionLight					= 0;
	public static bool		m_DebugEnableFPS				= false;
	public static bool		m_DebugEnableMemory				= false;

	/// <summary>
	/// 達成通知取得：fix_id が一致する通知、無ければ null
	/// </summary>
	public static ServerDataDefine.PacketAchievement GetAchievementClear(uint fix_id)
	{
		// Scans indexes 0 to m_BufferSize-1 and skips null slots. The first entry with a matching
		// fix_id is returned, so if fix_ids repeat, the earliest one wins.
		for (int i = 0; i < m_AchievementClear.m_BufferSize; i++)
		{
			if (m_AchievementClear[i] != null && m_AchievementClear[i].fix_id == fix_id)
			{
				return m_AchievementClear[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 達成通知削除：fix_id が一致する通知を除く
	/// </summary>
	public static void DelAchievementClear(uint fix_id)
	{
		// Copies the entries to keep into a new list instead of removing in place. Every entry
		// with this fix_id is dropped, and null slots are dropped too.
		TemplateList<ServerDataDefine.PacketAchievement> cList = new TemplateList<ServerDataDefine.PacketAchievement>();
		for (int i = 0; i < m_AchievementClear.m_BufferSize; i++)
		{
			if (m_AchievementClear[i] == null || m_AchievementClear[i].fix_id == fix_id)
			{
				continue;
			}
			cList.Add(m_AchievementClear[i]);
		}
		// Swaps the static reference. Code that still holds the old list keeps seeing the old
		// contents.
		m_AchievementClear = cList;
	}

	/// <summary>
	/// 達成通知全削除
	/// </summary>
	public static void DelAchievementClear()
	{
		// Clears the same list object in place, unlike the fix_id overload, which replaces the
		// list.
		m_AchievementClear.Clear();
	}

	/// <summary>
	/// ユーザー再作成・引継ぎ時：前のユーザーに属する値を戻す
	/// </summary>
	public static void ParamResetUserRenew()
	{
		// Only values tied to a user are reset. The error and crash flags, m_WebViewInfoURL and
		// every debug option keep their values across a user renewal.
		m_StartingFirstLoginBonus		= false;
		m_StartingFirstInformation		= false;
		m_StartingFirstScratch			= false;
		m_StartingFirstPresent			= false;
		m_StartingFirstTopPage			= false;
		m_StartingFirstBeginnerInfo		= 0;
		m_QuestRestoreContinue			= false;
		m_QuestRestoreReset				= false;
		m_AreaSelectTechnicalMode		= false;
		// Cleared in place, so any reference taken earlier now sees an empty list.
		m_AchievementClear.Clear();
		m_AchievementNewCnt				= 0;
		m_AchievementRewardCnt			= 0;
	}
}
