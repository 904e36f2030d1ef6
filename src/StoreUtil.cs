/// <summary>
/// Static shortcuts that forward product lookups to the StoreManager singleton, each returning null
/// when that singleton does not exist.
/// </summary>
public static class StoreUtil
{
	public static StoreProduct GetProductFromNum(int nAccessNum)
	{
		if (Singleton<StoreManager>.Instance == null) return null;
		return Singleton<StoreManager>.Instance.GetProductFromNum(nAccessNum);
	}
	public static StoreProduct GetProductFromID(string strProductID)
	{
		if (Singleton<StoreManager>.Instance == null) return null;
		return Singleton<StoreManager>.Instance.GetProductFromID(strProductID);
	}
	/// <summary>
	/// Passes srcProduct to ReplaceEventProduct and returns its result unchanged.
	/// </summary>
	public static StoreProduct GetReplaceEventProduct(StoreProduct srcProduct)
	{
		if (Singleton<StoreManager>.Instance == null) return null;
		return Singleton<StoreManager>.Instance.ReplaceEventProduct(srcProduct);
	}
}
