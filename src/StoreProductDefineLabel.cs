/// <summary>
/// Integer labels for a store platform: iOS, Android, or both.
/// </summary>
public static class StoreProductDefineLabel
{
	public const int		STORE_IOS		= 0;
	public const int		STORE_ANDROID	= 1;
	public const int		STORE_ALL		= 2;
}
