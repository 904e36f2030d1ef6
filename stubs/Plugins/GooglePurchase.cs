// Stands in for the billing plugin's purchase record (what the store hands back for a bought product).
public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased,
		Canceled,
		Refunded,
	}

	public string productId;
	public string originalJson;
	public string signature;
	public GooglePurchaseState purchaseState;
}
