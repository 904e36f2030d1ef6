using UnityEngine;

/// <summary>
/// One entry of the debug unit-get list: a master character and its icon in the grid; no
/// behaviour of its own.
/// </summary>
public class DebugGetUnit
{
	public MasterDataParamChara		m_UnitMaster = null;		//!< キャラマスター
	public GameObject				m_UnitIcon = null;			//!< アイコンオブジェクト
	public MainMenuPartsCharaIcon	m_UnitIconParts = null;		//!< アイコン制御
}
