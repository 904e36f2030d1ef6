/// <summary>
/// MasterDataAchievementConverted.show_type : 未挑戦アチーブメントの表示条件.
/// DEFAULT_SHOW waits until the achievement named in show_param1 is cleared (0 = no prerequisite).
/// </summary>
public enum ACHIEVEMENT_SHOW_TYPE
{
	DEFAULT_SHOW	= 0,
}
