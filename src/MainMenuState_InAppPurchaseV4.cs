/*
 * Builds the in-app purchase screen for help packs through one of two store paths, chosen by
 * SubVersioningDef.IsAmazon. On the Amazon path it initializes, logs in to the store and listens
 * for product data, building buttons straight away if the data was already retrieved. Otherwise
 * Google billing is initialized; once it is supported, an inventory query runs for every product's
 * BundleID. A successful query subscribes the purchase events and creates buttons stacked 4 units
 * apart under ProductContainer. Bought packs 1 to 3 are consumed, while other purchases return to
 * the main menu.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine;



using PelveTec.States;


//######################################################################################################

public class MainMenuState_InAppPurchaseV4:MainMenuState
{
	//======================################################################################
	
	private		bool							_productButtonsCreated				= false;

	//======================################################################################
//----------------------------------------------------------------------------------//
	
	
	protected float offsetY = 0;
	protected float extraY = 0;


	//======================----------####################################----------================
	
	private bool GP_IAB_V3supported										= true;
		
	//======================################################################################
	
	public			override	void				CreateElements	(							)
	{
		base.CreateElements();

		if(SubVersioningDef.IsAmazon)
		{
			AdventureInAppPurchase.Initialize();
			IAPManager.Self.StoreLogin();

			// The wait indicator is shown only when product data still has to arrive; hErrorAMAZON
			// ends it.
			if(!IAPManager.Self.AreProductDataRetrievedAmazon())
			{
				AdventureInAppPurchase.WaitBegin();
			}

			IAPManager.Self.OnProductDataAmazon		+= hProductDataRecievedAMAZON;
			IAPManager.Self.ErrorEvent				+= hErrorAMAZON;


			// When the data is already cached, the buttons are built now instead of waiting for
			// the event.
			if (IAPManager.Self.AreProductDataRetrievedAmazon())
			{
				CreateProductsButton();
			}
		}
		else
		{
			InitializeGP_IAB_V3_AND_Buy();
		}
				
		
	}
	
	/// <summary>
	/// These handlers are attached to static GoogleIABManager events, so they are removed here to
	/// stop callbacks into a state that has been replaced.
	/// </summary>
	public 			override	void				Destroy			(							)
	{
		if(!SubVersioningDef.IsAmazon)
		{
			GoogleIABManager.billingSupportedEvent					-= GP_IAB_V3billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent				-= GP_IAB_V3billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent			-= GP_IAB_V3queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent				-= GP_IAB_V3queryInventoryFailedEvent;

			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent   -= GP_IAB_V3purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent                 -= GP_IAB_V3purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent                    -= GP_IAB_V3purchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent          -= GP_IAB_V3consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent             -= GP_IAB_V3consumePurchaseFailedEvent;
		}
		
		base.Destroy();
	}

	public			override	void				Update			(							)
	{
		base.Update();
				
	}

	//======================================================================================================

	//======================================================================================================
	
	#region AMAZON
	
	public			void				CreateProductsButton(								)
	{
		if(SubVersioningDef.IsAmazon)
		{
            // If there is no cached product data, or the list is empty, no buttons are built.
            if (IAPManager.Self.productsDataAMAZON == null)
                return;
            if (IAPManager.Self.productsDataAMAZON.Count <= 0)
                return;

			Debug.Log("CREO I BOTTONI DEI PRODUCTDATA GIA RICEVUTI IN PRECEDENZA");
			
			// The handler builds from AdventureInAppPurchase.productsOfThisVersion rather than
			// from its arguments, so an empty list of unavailable skus is enough here.
			hProductDataRecievedAMAZON(new List<string>(),IAPManager.Self.productsDataAMAZON);
		}

	}
	public			void				hProductDataRecievedAMAZON	(List<string> unavailableSkus,List<AmazonItem> productsData)
	{
		// Buttons are added only while the adventure's current state is AdventureMainState_Menu.
		if(!(Adventure.current.StateManager.Current is AdventureMainState_Menu)) return;
		
		// Both the data event and CreateProductsButton lead here, so the flag prevents a second
		// set of buttons.
		if(_productButtonsCreated) return;
		
		//############################################
		int offidx = 0;
		foreach(InAppProductDef def in AdventureInAppPurchase.productsOfThisVersion)
		{

			// Only products whose ID contains "godhelp" get a button.
			if(!def.ID.Contains("godhelp")) continue;
			
			MainMenuIAPButtonV4Amazon btn = MainMenuIAPButtonV4Amazon.Create("IAPBTp_"+offidx, def);
			
			AddButton(btn);
			btn.gameObject.transform.parent = GameObject.Find("ProductContainer").transform;
			// Each button sits 4 units below the previous one; the third, with offidx 2, sits at y
			// -8.
			btn.gameObject.transform.localPosition = (Vector3.down*offidx*4);
			offidx++;
		}
		
		_productButtonsCreated	= true;
		//############################################
		
		Debug.LogWarning("**************************************************** LISTA PRODOTTI OK");
	}
	

	public			void				hErrorAMAZON	(										)
	{
		AdventureInAppPurchase.WaitEnd();
	}

	#endregion
	
	//======================================================================================================
	
	public			override	void				hClickOnBack	(IMainMenuActiveElement sender)
	{
		Debug.Log("Back"		);
		_stateManager.Change( new MainMenuState_MainMenuV4() );
	}

	public			void				hClickRestore	(IMainMenuActiveElement sender)
	{
	}

	//======================================================================================================
	
	protected 		override	void				ManageSwipe(Vector2 delta					)
	{
		base.ManageSwipe(delta);
		
	}
	//======================================================================================================
		

public void InitializeGP_IAB_V3_AND_Buy()
{
		GoogleIABManager.billingSupportedEvent					+= GP_IAB_V3billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent				+= GP_IAB_V3billingNotSupportedEvent;
		
		if(GP_IAB_V3supported) GoogleIAB.init( SubVersioningDef.CurrentVersion.AndroidKey );
    	
}


/// <summary>
/// Once billing is confirmed, the product list is collected and the inventory handlers are attached
/// before the query is sent.
/// </summary>
private void GP_IAB_V3billingSupportedEvent()
{
	Debug.Log("billingSupportedEvent");
	GP_IAB_V3supported = true;
	AdventureInAppPurchase.Initialize();
	
	var skus = new List<string>();
		foreach(InAppProductDef def in AdventureInAppPurchase.productsOfThisVersion)
		{
			skus.Add(def.BundleID);
		}
			GoogleIABManager.queryInventorySucceededEvent			+= GP_IAB_V3queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent				+= GP_IAB_V3queryInventoryFailedEvent;
	if(GP_IAB_V3supported)
	{
		Debug.Log("QUERY "+skus.Count);
		foreach(string sku in skus.ToArray())
		{
			Debug.Log("-->"+sku+"<--");
		}
		GoogleIAB.queryInventory( skus.ToArray() );		
		Debug.Log("QUERY END... WAIT RESPONSE...");
	}
	
}


private void GP_IAB_V3billingNotSupportedEvent(string error)
{
	Debug.Log("billingNotSupportedEvent: " + error);
	GP_IAB_V3supported = false;
}

/// <summary>
/// On a successful inventory query, the purchase and consume handlers are attached and up to four
/// buttons are built in fixed pack order.
/// </summary>
private void GP_IAB_V3queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
{
	if(purchases != null)
	{
		Debug.Log(string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ));
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
	}		


	
	// When help.pack4 is already among the purchases, it is not offered again below.
	bool BelvaTrainingGiaComprato			= false;
	if(purchases != null)
	foreach(GooglePurchase p in purchases)
	{
		if( p.productId == "help.pack4" )
            BelvaTrainingGiaComprato		= true;
	}

	GoogleIABManager.purchaseCompleteAwaitingVerificationEvent	+= GP_IAB_V3purchaseCompleteAwaitingVerificationEvent;
	GoogleIABManager.purchaseSucceededEvent						+= GP_IAB_V3purchaseSucceededEvent;
	GoogleIABManager.purchaseFailedEvent						+= GP_IAB_V3purchaseFailedEvent;
	
	GoogleIABManager.consumePurchaseSucceededEvent				+= GP_IAB_V3consumePurchaseSucceededEvent;
	GoogleIABManager.consumePurchaseFailedEvent					+= GP_IAB_V3consumePurchaseFailedEvent;

	
		
            
    // The slots follow pack order 1 to 4, and null slots, such as packs that were not returned,
    // are skipped at 555.
    GoogleSkuInfo[] skuArr = new GoogleSkuInfo[5];

    Debug.Log("PRODUCTS RECEIVED");
	
	Debug.Log("SORT");
	
	//##########################################################################################################
	foreach( GoogleSkuInfo sku in skus )
	{
		// For example, if only help.pack3 and help.pack1 come back, pack1 becomes IAPBTp_0 at y 0
		// and pack3 becomes IAPBTp_1 at y -4.
		if(!sku.productId.Contains("help")) continue;

		if( sku.productId == "help.pack1" )
			skuArr[0] = sku;

		if( sku.productId == "help.pack2" )
			skuArr[1] = sku;

		if( sku.productId == "help.pack3" )
			skuArr[2] = sku;

        if (!BelvaTrainingGiaComprato)
        {
            if (sku.productId == "help.pack4")
                skuArr[3] = sku;
        }
	}
	
	Debug.Log("END SORT - CREATE BUTTONS..");
	
	//##########################################################################################################

    int idx = 0;
	
	foreach(GoogleSkuInfo sku in skuArr)
	{
        if (sku == null)
            continue;
			
		// The price label joins the price and the currency code with a space.
		MainMenuIAPButtonV4GooglePlay btn = MainMenuIAPButtonV4GooglePlay.Create( "IAPBTp_" + idx, sku.productId, sku.title, sku.description, sku.price  + " " + sku.priceCurrencyCode );
		
		AddButton(btn);
		btn.gameObject.transform.parent = GameObject.Find("ProductContainer").transform;
		btn.gameObject.transform.localPosition = (Vector3.down*idx*4);
		idx++;
		
	}	
	//##########################################################################################################
	
	Debug.Log("BUTTON CREATED");
}

private void GP_IAB_V3queryInventoryFailedEvent(string error)
{
	Debug.Log("queryInventoryFailedEvent: " + error);
}

private void GP_IAB_V3purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
{
	Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
}

private void GP_IAB_V3purchaseSucceededEvent(GooglePurchase purchase)
{
	Debug.Log("purchaseSucceededEvent: " + purchase);
	// The purchase takes effect in the game before any consume request is sent.
	AdventureInAppPurchase.MakeInAppProductPurchaseAffectTheGame(purchase.productId);
	
	// Packs 1 to 3 are consumed so they can be bought again, and any other product switches to the
	// main menu.
	if(purchase.productId == "help.pack1" || purchase.productId == "help.pack2" || purchase.productId == "help.pack3")
	{
		GoogleIAB.consumeProduct(purchase.productId);
	}
	else
	{
		_stateManager.Change( new MainMenuState_MainMenuV4() );
	}
}

private void GP_IAB_V3purchaseFailedEvent(string error)
{
	Debug.Log("purchaseFailedEvent: " + error);
}

private void GP_IAB_V3consumePurchaseSucceededEvent(GooglePurchase purchase)
{
	Debug.Log("consumePurchaseSucceededEvent: " + purchase);
}

private void GP_IAB_V3consumePurchaseFailedEvent(string error)
{
	Debug.Log("consumePurchaseFailedEvent: " + error);
	// A failed consume also leaves the store screen for the main menu.
	_stateManager.Change( new MainMenuState_MainMenuV4() );
}
}
