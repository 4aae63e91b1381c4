/*
 * Stand-in for the Google Play in-app billing plug-in's calls (Prime31 GoogleIAB). It answers
 * from the store stand-in (Billing), unpaid: init reports billing supported, queryInventory lists
 * each product asked for (its id as id and title) and no purchase, purchaseProduct ends in
 * purchaseFailedEvent. The answers come as GoogleIABManager events on a later frame.
 */
using System.Collections.Generic;

public class GoogleIAB
{
	public static void init(string publicKey)
	{
		Billing.Later<GoogleIABManager>(GoogleIABManager.RaiseBillingSupported);
	}

	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>();
		List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			skuInfos.Add(new GoogleSkuInfo() { productId = sku, title = sku, description = string.Empty, price = string.Empty, priceCurrencyCode = string.Empty });
			if (Billing.paid && Billing.owned.Contains(sku))
				purchases.Add(new GooglePurchase() { productId = sku });
		}
		Billing.Later<GoogleIABManager>(() => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, skuInfos));
	}

	public static void purchaseProduct(string sku)
	{
		if (Billing.Purchase(sku))
			Billing.Later<GoogleIABManager>(() => GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase() { productId = sku }));
		else
			Billing.Later<GoogleIABManager>(() => GoogleIABManager.RaisePurchaseFailed("Purchase of " + sku + " not paid"));
	}

	public static void consumeProduct(string sku)
	{
		if (Billing.owned.Remove(sku))
			Billing.Later<GoogleIABManager>(() => GoogleIABManager.RaiseConsumePurchaseSucceeded(new GooglePurchase() { productId = sku }));
		else
			Billing.Later<GoogleIABManager>(() => GoogleIABManager.RaiseConsumePurchaseFailed(sku + " is not owned"));
	}
}
