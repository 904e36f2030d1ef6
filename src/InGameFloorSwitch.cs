using UnityEngine;

//! 階層切り替え演出で必要になるパラメータ
public class InGameFloorSwitch
{
	public int	m_FloorNum				= 0;	// 切り替え先階層
	public int	m_PlayerRecoveryHP		= 0;	// HP回復（0:無し 1:全快 2:半分 3:1/4）
	public int	m_PlayerRecoverySP		= 0;	// SP回復（0:無し 1:全快 2:半分 3:1/4）
}
