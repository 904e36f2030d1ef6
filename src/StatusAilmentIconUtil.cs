/*
 * Maps an ailment type number to its icon sprite name, built as "ailment_" followed by the
 * lower-cased enum member name.
 */
using UnityEngine;

//==============================================
// 状態異常アイコン
//==============================================
public static class StatusAilmentIconUtil
{
	//! 状態異常種別（EAILMENT_TYPE）のアイコンのスプライト名：アイコンの無い種別は空文字
	public static string GetResourceName( int type )
	{
		// NONE, MAX, values outside that range and numbers missing from the enum all return an
		// empty string.
		if( type <= (int)EAILMENT_TYPE.NONE || type >= (int)EAILMENT_TYPE.MAX || System.Enum.IsDefined( typeof( EAILMENT_TYPE ), type ) == false )
		{
			return string.Empty;
		}
		return "ailment_" + ( (EAILMENT_TYPE)type ).ToString().ToLower();
	}
}
