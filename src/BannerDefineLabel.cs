/*
 * Integer codes for the platform column of the banner table: iOS, Android or both.
 */
using UnityEngine;

public static class BannerDefineLabel
{
	// Table Define
	public	const	int		BANNER_IOS		= 0;
	public	const	int		BANNER_ANDROID	= 1;
	public	const	int		BANNER_ALL		= 2;
}
