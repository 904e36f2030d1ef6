/*
 * Server progress of one achievement. NONE is -1, so unmet is 0 and the later stages count up from
 * there.
 */
namespace ServerDataDefine
{
	//PacketAchievement.server_state
	public enum ACHIEVEMENT_STATE
	{
		ACHIEVEMENT_STATE_NONE = -1,
		ACHIEVEMENT_STATE_S1_T0_E0_S0,		//未達成
		ACHIEVEMENT_STATE_S1_T1_E0_S0,		//達成、未見
		ACHIEVEMENT_STATE_S1_T1_E1_S0,		//達成、報酬未受取
		ACHIEVEMENT_STATE_S1_T1_E1_S1,		//報酬受取済み
	};
}
