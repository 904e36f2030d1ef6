/// <summary>
/// Serializable row pairing a store product id string with a platform, a price and a quantity.
/// </summary>
[System.Serializable]
public class MasterDataStoreProduct
{
	public uint fix_id;
	public string id;
	public int platform;
	public uint price;
	public uint num;
}
