/*
 * Restore-purchases button: Start picks a label texture for the current language, hovering turns a
 * flash effect on and off, and a click on a Google Play build starts billing setup, while any
 * other build shows an error. When billing is supported, an inventory query runs for this
 * version's product IDs. If the returned purchases include "fullgameunlock", the unlock is applied
 * to the game; if the full version is not yet recorded, it is marked purchased and a success
 * message is shown. The handlers subscribe to static GoogleIABManager events and are removed in
 * OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;


using PelveTec.AdventureEngine;


public class IAPRestoreButton : MonoBehaviour
{
	bool _over;
	
		public Texture eng;
	public Texture ita;
	public Texture fra;
	public Texture deu;
	public Texture esp;
	public Texture lat;
	
	static Dictionary<string,int> ob;
	
	/// <summary>
	/// Starts true, so the first click calls init; a billing-not-supported event sets it false,
	/// after which InitializeGP_IAB_V3_AND_Buy only subscribes and no longer calls init.
	/// </summary>
	bool GP_IAB_V3supported=true;
	
	// Use this for initialization
	void Start ()
	{	
	
	
	       // A language outside these six cases leaves the material's texture unchanged.
	       switch (LanguageModes.GetTextLangID()) {
    case "eng":		
			renderer.material.mainTexture=eng;		
            break;
         case "ita":
			renderer.material.mainTexture=ita;		
            break;
        case "fra":
			renderer.material.mainTexture=fra;		
            break;
        case "deu":
			renderer.material.mainTexture=deu;		
            break;
        case "esp":
			renderer.material.mainTexture=esp;		
            break;
        case "lat":
			renderer.material.mainTexture=lat;		
            break;
    }
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (_over)
		{
			
		}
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
		InitializeIAP_AND_Restore();
		
	}
	
	void InitializeIAP_AND_Restore()
	{
		
		if (SubVersioningDef.IsGooglePlay) { 
			InitializeGP_IAB_V3_AND_Buy( ); }
		else
		{
			hError();
		}
	}
	
	
		
	
	
		
	
	public void hError()
	{
		AdventureInAppPurchase.WaitEnd();
		AdventureInAppPurchase.Message("Error" );
		
	}
	
	void Restore()
	{
		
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
		// The handlers are subscribed before init, so a billing result reported after init reaches
		// them.
		GoogleIABManager.billingSupportedEvent += GP_IAB_V3billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += GP_IAB_V3billingNotSupportedEvent;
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
		
		// The inventory handlers are attached before queryInventory is called, so its result event
		// finds them.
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
		
		
		// Only the first purchase with productId "fullgameunlock" counts, and the method returns
		// after it; with no match, or with null purchases, it ends without any message.
		if( purchases != null ) {
			foreach( var item in purchases ) {
				if( item.productId == "fullgameunlock" ) {
					AdventureInAppPurchase.MakeInAppProductPurchaseAffectTheGame( item.productId );
					// MakeInAppProductPurchaseAffectTheGame runs on every match, but
					// PurchaseFullVersion and the success message run only when the full version
					// is not already recorded.
					if (!AdventureInAppPurchase.FullVersionPuchased){
						AdventureInAppPurchase.PurchaseFullVersion();
						AdventureInAppPurchase.Message("Successfully restored");
					}
					return;
				}
			}
		}
		
	}
	
	void GP_IAB_V3queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );	
	}
	
	
	public void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= GP_IAB_V3billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= GP_IAB_V3billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= GP_IAB_V3queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= GP_IAB_V3queryInventoryFailedEvent;

	}
}
