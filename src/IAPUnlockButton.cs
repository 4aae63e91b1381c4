/*
 * Full-version purchase button that grows toward a hover scale while the pointer is over it and
 * shrinks back otherwise. A click, guarded by disabled, starts the purchase for whichever store
 * the build targets. On Amazon it fetches product data first if needed and then requests the
 * purchase. On Google Play it sets up billing, queries the inventory and, unless the unlock is
 * already owned, buys the product. Results arrive through IAPManager events or static
 * GoogleIABManager events; the GoogleIABManager handlers are removed in OnDisable.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


using PelveTec.AdventureEngine;

public class IAPUnlockButton : MonoBehaviour
{
	bool _over;
	public bool disabled=false;
	
	private Vector3 scaleO=new Vector3(0.524031f, 0.3931212f, 0.2891412f);
	/// <summary>
	/// The hover scale is the listed vector divided by 1.2, about (0.541, 0.406, 0.298), which is a
	/// little larger than scaleO.
	/// </summary>
	private Vector3 scaleS=new Vector3(0.6489829f, 0.4868584f, 0.3580851f)/1.2f;
	
	bool GP_IAB_V3supported=true;
	
	// Use this for initialization
	void Start ()
	{	
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A Lerp factor of 10*deltaTime covers about a sixth of the remaining gap per frame at 60
		// fps, so the scale eases in over a few frames.
		if (!_over)
		{
			transform.localScale=Vector3.Lerp(transform.localScale,scaleO,10*Time.deltaTime);
		}else
			transform.localScale=Vector3.Lerp(transform.localScale,scaleS,10*Time.deltaTime);
	}
	
	public void OnMouseOver()
	{
		GameObjectUtils.FlashFxOn(gameObject);
		_over=true;
	}
	
	public void OnMouseExit()
	{
		
		GameObjectUtils.FlashFxOff(gameObject);
		_over=false;
	}
	
	public void OnMouseUp()
	{
		// disabled blocks repeated clicks. Only hProductDataRecieved or hError clear it, and both
		// belong to the Amazon path, so on Google Play it stays set after the first click.
		if (disabled) return;
		disabled=true;
		
		if (SubVersioningDef.IsAmazon) 
		{
			InitializeIAP_AND_Buy();
		}
		if (SubVersioningDef.IsGooglePlay) { 
			InitializeGP_IAB_V3_AND_Buy( ); }
		
	}
	
	void InitializeIAP_AND_Buy()
	{
	
	UnityEngine.Debug.Log("--->IA1");
	AdventureInAppPurchase.WaitBegin();
	UnityEngine.Debug.Log("--->IA2");

	Debug.Log("***********ANDROID IAP inizialization");
	AdventureInAppPurchase.Initialize();
	

	// If product data is not yet available, the code logs in and waits for it: the purchase then
	// happens in hProductDataRecieved, and store errors go to hError. Otherwise it buys at once.
	if(!IAPManager.Self.AreProductDataRetrievedAmazon())
	{	Debug.Log("**********ANDROID IAP: I need to get products data first");
		IAPManager.Self.StoreLogin();
		Debug.Log("**********ANDROID IAP: Register ProductData Received");
		IAPManager.Self.OnProductDataAmazon += hProductDataRecieved;
		
		
		IAPManager.Self.ErrorEvent += hError;
	}else
	{
		Debug.Log("***********ANDROID IAP: BUY");
		Buy();
	}
	
		
	}
	
	
	/// <summary>
	/// Buys before unsubscribing itself, so it runs once per subscription and re-enables the button
	/// afterwards.
	/// </summary>
	public void hProductDataRecieved(List<string> unavailableSkus, List<AmazonItem> availableItems){	
	
	Debug.Log("***********ANDROID IAP: DATI PRODOTTI RICEVUTI, PROSEGUO CON IL BUY");
	Buy();
		IAPManager.Self.OnProductDataAmazon -= hProductDataRecieved;
		disabled=false;
	
	}
	
	
	public void hError()
	{
		AdventureInAppPurchase.WaitEnd();
		AdventureInAppPurchase.Message("Error" );
		disabled=false;
	}
	
	void Buy()
	{
		
		if (SubVersioningDef.IsAmazon)
		{
			Debug.Log("*(B1)***************************************************************************************************");
		// The store bundle ID is looked up from an internal product ID and reported to analytics,
		// and the wait indicator is shown before the purchase request goes to the Amazon store.
		string bundleID = IAPManager.Self.GetInAppProductBundleIDfromID("tallaria_sblocco_versione_full_amazon_store");	
			Debug.Log("*(B2)***************************************************************************************************");
		AdventureAnalytics.Self.ClickOnIAPProduct(bundleID);
		
			Debug.Log("*(B3)***************************************************************************************************");
		AdventureInAppPurchase.WaitBegin();
		
			Debug.Log("*(B4)***************************************************************************************************");
		
			Debug.Log("*(B5)***************************************************************************************************");
		AmazonIAP.initiatePurchaseRequest( bundleID );
		}else
		{
			
		}
	}
	
	/*
	*
	* GOOGLE PLAY 3
	* 
	*
	*
	*
	*
	* 
	*
	*/
	
	public void InitializeGP_IAB_V3_AND_Buy()
	{
		GoogleIABManager.billingSupportedEvent += GP_IAB_V3billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += GP_IAB_V3billingNotSupportedEvent;
		// A billing-not-supported event sets GP_IAB_V3supported false; after that, later clicks
		// subscribe the handlers but skip init.
		if (GP_IAB_V3supported)
			GoogleIAB.init( SubVersioningDef.CurrentVersion.AndroidKey); // Set the current key or not !!!
	
	}
	
	void GP_IAB_V3billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
		GP_IAB_V3supported=true;
		
		AdventureInAppPurchase.Initialize();

		var skus = new List<string>();
		foreach( var product in AdventureInAppPurchase.productsOfThisVersion )
			skus.Add( product.BundleID );		
		
		GoogleIABManager.queryInventorySucceededEvent += GP_IAB_V3queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += GP_IAB_V3queryInventoryFailedEvent;
		
		if (GP_IAB_V3supported)
		{
		Debug.Log("QUERY "+ skus.Count);
		foreach(var sku in skus.ToArray())
			Debug.Log("-->"+sku+"<--");
		GoogleIAB.queryInventory( skus.ToArray() );
		
		Debug.Log("QUERY END... WAIT RESPONSE...");
		}
	}
	
	
	void GP_IAB_V3billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
			GP_IAB_V3supported=false;
	}
	
	
	
	void GP_IAB_V3queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		if (purchases!=null)
		{
		Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
		}
		
		
		// If the unlock is already among the purchases, it is applied to the game and no new
		// purchase is made. Otherwise the purchase handlers are attached and the Google Play
		// product is bought.
		if( purchases != null ) {
			foreach( var item in purchases ) {
				if( item.productId == "fullgameunlock" ) {
					AdventureInAppPurchase.MakeInAppProductPurchaseAffectTheGame( item.productId );
					return;
				}
			}
		}
		
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += GP_IAB_V3purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += GP_IAB_V3purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += GP_IAB_V3purchaseFailedEvent;

		GoogleIAB.purchaseProduct(IAPManager.Self.GetInAppProductBundleIDfromID("tallaria_sblocco_versione_full_google_play"));
		
	}
	
	void GP_IAB_V3queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );	
	}
	
	
	
	void GP_IAB_V3purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}
	
	
	void GP_IAB_V3purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "purchaseSucceededEvent: " + purchase );
		
		// Applies the purchased product by its productId; the verification and failure handlers
		// only log.
		AdventureInAppPurchase.MakeInAppProductPurchaseAffectTheGame( purchase.productId );
	}
	
	
	void GP_IAB_V3purchaseFailedEvent( string error )
	{
		Debug.Log( "purchaseFailedEvent: " + error );	
	}
	
	
	public void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= GP_IAB_V3billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= GP_IAB_V3billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= GP_IAB_V3queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= GP_IAB_V3queryInventoryFailedEvent;
		
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= GP_IAB_V3purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= GP_IAB_V3purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= GP_IAB_V3purchaseFailedEvent;
	}
}
