/*
 * Stand-in for the Amazon in-app purchasing plug-in's manager (Prime31 AmazonIAPManager): the
 * object that raises the purchasing events. AmazonIAP raises them through it on a later frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AmazonIAPManager : MonoBehaviour
{
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;

	internal static void RaiseItemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> availableItems)
	{
		if (itemDataRequestFinishedEvent != null)
			itemDataRequestFinishedEvent(unavailableSkus, availableItems);
	}

	internal static void RaisePurchaseSuccessful(AmazonReceipt receipt)
	{
		if (purchaseSuccessfulEvent != null)
			purchaseSuccessfulEvent(receipt);
	}
}
