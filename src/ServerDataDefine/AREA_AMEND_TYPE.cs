/*
 * Area bonus kinds, numbered from 1 (STAMINA) up to 7 (LINK_POINT).
 */
namespace ServerDataDefine
{
	//MasterDataAreaAmend の補正種類
	public enum AREA_AMEND_TYPE
	{
		STAMINA = 1,
		EXP,
		MONEY,
		DROP_ITEM,
		TICKET,
		GUERRILLA_BOSS,
		LINK_POINT,
	};
}
