// Stands in for the Google Play billing plugin: no store. It answers unpaid (purchases are cancelled) unless a test's own call sets TestPurchasePays.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class GoogleIAB
{
	/// <summary>
	/// Only a test's own call may set this. true: purchaseProduct goes through and the product stays
	/// owned (kept in the data folder) until consumed. Nothing in the game or the start sets it.
	/// </summary>
	public static bool TestPurchasePays = false;

	/// <summary>Answer of an unpaid purchase: the user cancelled (the store's response code 1).</summary>
	public const int RESPONSE_USER_CANCELED = 1;

	private static string OwnedFile
	{
		get { Directory.CreateDirectory(Host.DataPath); return Path.Combine(Host.DataPath, "billing_owned.txt"); }
	}

	// Line 0: purchases made on this device so far; then the receipt of each owned purchase.
	private static List<string> ReadOwned()
	{
		List<string> lines = File.Exists(OwnedFile) ? new List<string>(File.ReadAllLines(OwnedFile)) : new List<string>();
		if (lines.Count == 0) lines.Add("0");
		return lines;
	}

	private static GooglePurchase ToPurchase(string json)
	{
		GooglePurchase purchase = new GooglePurchase();
		purchase.originalJson = json;
		purchase.signature = "unsigned";
		purchase.purchaseState = GooglePurchase.GooglePurchaseState.Purchased;
		using (JsonDocument doc = JsonDocument.Parse(json))
		{
			purchase.productId = doc.RootElement.GetProperty("productId").GetString();
		}
		return purchase;
	}

	public static void init(string publicKey)
	{
		GoogleIABManager.BillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>();
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		List<string> owned = ReadOwned();
		for (int i = 0; i < skus.Length; i++)
		{
			GoogleSkuInfo info = new GoogleSkuInfo();
			info.productId = skus[i];
			info.price = "0";
			infos.Add(info);
			for (int j = 1; j < owned.Count; j++)
			{
				GooglePurchase purchase = ToPurchase(owned[j]);
				if (purchase.productId == skus[i]) purchases.Add(purchase);
			}
		}
		GoogleIABManager.QueryInventorySucceeded(purchases, infos);
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (!TestPurchasePays)
		{
			Debug.Log("Billing: purchase of " + sku + " not paid");
			GoogleIABManager.PurchaseFailed("User canceled", RESPONSE_USER_CANCELED);
			return;
		}
		List<string> owned = ReadOwned();
		int order = int.Parse(owned[0]) + 1;
		owned[0] = order.ToString();
		string json = JsonSerializer.Serialize(new { orderId = "TEST." + order, productId = sku, purchaseState = 0, developerPayload = developerPayload, purchaseToken = "token." + order });
		owned.Add(json);
		File.WriteAllLines(OwnedFile, owned);
		GooglePurchase purchase = ToPurchase(json);
		GoogleIABManager.PurchaseCompleteAwaitingVerification(purchase.originalJson, purchase.signature);
		GoogleIABManager.PurchaseSucceeded(purchase);
	}

	public static void consumeProduct(string sku)
	{
		List<string> owned = ReadOwned();
		for (int j = 1; j < owned.Count; j++)
		{
			GooglePurchase purchase = ToPurchase(owned[j]);
			if (purchase.productId == sku)
			{
				owned.RemoveAt(j);
				File.WriteAllLines(OwnedFile, owned);
				GoogleIABManager.ConsumePurchaseSucceeded(purchase);
				return;
			}
		}
		GoogleIABManager.ConsumePurchaseFailed("Item not owned: " + sku);
	}
}
