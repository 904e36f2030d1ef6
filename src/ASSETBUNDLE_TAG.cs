/*
 * Tags asset bundles by group; NONE is 0 and MAX is 3.
 */
using UnityEngine;

public enum ASSETBUNDLE_TAG
{
	NONE			= 0,			//	不明
	MAINMENU			,		
	INGAME				,

	MAX				,
}
