// Stands in for the billing plugin's product details (what the store lists for a product id).
public class GoogleSkuInfo
{
	public string productId;
	public string price;
}
