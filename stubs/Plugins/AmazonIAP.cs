/*
 * Stand-in for the Amazon in-app purchasing plug-in's calls (Prime31 AmazonIAP). It answers from
 * the store stand-in (Billing), unpaid: the item data request lists each product asked for (its id
 * as sku and title), and a purchase request brings no receipt. The answers come as
 * AmazonIAPManager events on a later frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class AmazonIAP
{
	public static void initiateItemDataRequest(string[] items)
	{
		List<AmazonItem> availableItems = new List<AmazonItem>();
		foreach (string sku in items)
			availableItems.Add(new AmazonItem() { sku = sku, title = sku, description = string.Empty, price = string.Empty });
		Billing.Later<AmazonIAPManager>(() => AmazonIAPManager.RaiseItemDataRequestFinished(new List<string>(), availableItems));
	}

	public static void initiatePurchaseRequest(string sku)
	{
		if (Billing.Purchase(sku))
			Billing.Later<AmazonIAPManager>(() => AmazonIAPManager.RaisePurchaseSuccessful(new AmazonReceipt() { sku = sku }));
		else
			Debug.Log("Amazon purchase of " + sku + " not paid: no receipt");
	}
}
