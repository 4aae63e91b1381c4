/*
 * Holds the in-app product definitions loaded from the "inAppPurchase" XML and passes Amazon store
 * events on to listeners. The Self accessor creates one shared instance on first use and loads the
 * definitions then, so lookups work before any store login. StoreLogin subscribes once to
 * AmazonIAPManager's item-data and purchase events, caches the returned item list, and forwards
 * both events to the public delegates when they are set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IAPManager
{
    private static IAPManager _instance;
    
	//Common
	public PelveTec.AdventureEngine.Adventure.GenericDelegateVOID ErrorEvent;
	
	//Amazon Store
	public delegate void ProductPurchasedEventAmazon(AmazonReceipt receipt);
	public ProductPurchasedEventAmazon OnProductPurchasedAmazon;
	
	public delegate void ProductDataEventAmazon(List<string> unavailableSkus, List<AmazonItem> availableItems);
	public ProductDataEventAmazon OnProductDataAmazon;
	
    //variabili
    private InAppPurchasesDef _def;
    public bool hasProductData = false;
    private List<AmazonItem> _amazon_products;

    /// <summary>
    /// Created lazily on first access, and Initialize runs before the instance is returned, so
    /// GetDefinitions has already run for every caller of Self.
    /// </summary>
    public static IAPManager Self
    {
        get
        {
            if (_instance == null)
            {
                _instance = new IAPManager();
                _instance.Initialize();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Hands back the array loaded from XML itself, so callers share it with the lookups below.
    /// </summary>
    public InAppProductDef[] productsDef
    {
        get
        {
            return _def.InAppProducts;
        }        
    }

    public List<AmazonItem> productsDataAMAZON
    {
        get
        {
            return _amazon_products;
        }
    }


    //Initializers

    public void Initialize()
    {
        GetDefinitions();
    }

    //Inapp and store
    //inizialize stuff

    private void GetDefinitions()
    {        
        XMLLoader xmlLoader = new XMLLoader();        
        _def = xmlLoader.Load<InAppPurchasesDef>("inAppPurchase");
    }	

    /// <summary>
    /// Keeps StoreLogin from subscribing the Amazon handlers a second time, which would make each
    /// listener fire twice per event.
    /// </summary>
    private bool _logged = false;
    public void StoreLogin()
    {
		if(_logged)
            return;
		
        if (SubVersioningDef.IsAmazon)
        {
            Debug.Log("************ AMAZON STORE LOGIN ********");
			
            // Replaces any earlier cached list with the latest available items, so
            // productsDataAMAZON and AreProductDataRetrievedAmazon reflect the newest response.
            AmazonIAPManager.itemDataRequestFinishedEvent += (unavailableSkus, availableItems) =>
            {
                Debug.Log("received total products: " + availableItems.Count);
                Debug.Log("UNAVAILABLE=");
                foreach (string s in unavailableSkus) Debug.Log("-->" + s);
                Debug.Log("AVAILABLE=");
                foreach (AmazonItem i in availableItems) Debug.Log("-->" + i.sku);
                _amazon_products = availableItems;
                if (OnProductDataAmazon != null)
                    OnProductDataAmazon(unavailableSkus, availableItems);
            };

            AmazonIAPManager.purchaseSuccessfulEvent += (receipt) =>
            {
                Debug.Log("Comprato il qualcosa:" + receipt.sku);
                if (OnProductPurchasedAmazon != null)
                    OnProductPurchasedAmazon(receipt);
            };

           

        }
        else
        {
			Debug.Log("........................");
			            
        }
		// Set on both store branches, so a non-Amazon build also returns early on later calls.
		_logged = true;
    }

    /// <summary>
    /// False both before any item data has arrived (null) and when the store reported zero
    /// available items.
    /// </summary>
    public bool AreProductDataRetrievedAmazon()
    {
        if (_amazon_products == null)
            return false;

        return _amazon_products.Count > 0;
    }

    /// <summary>
    /// IDs match case-insensitively because both sides are lowered, so "Pack01" matches "pack01".
    /// Returns String.Empty rather than null when nothing matches.
    /// </summary>
    public string GetInAppProductBundleIDfromID(string inAppID)
    {
        foreach (InAppProductDef ia in _def.InAppProducts)
        {
            if (ia.ID.ToLower() == inAppID.ToLower())
                return ia.BundleID;
        }
        return String.Empty;
    }

    public InAppProductDef GetInAppProductDeffromID(string inAppID)
    {
        foreach (InAppProductDef ia in _def.InAppProducts)
        {
            if (ia.ID.ToLower() == inAppID.ToLower())
                return ia;
        }
        return null;
    }

    /// <summary>
    /// Reverse lookup from a store SKU to its definition, also case-insensitive. Returns null when
    /// no BundleID matches.
    /// </summary>
    public InAppProductDef GetInAppProductDeffromProductBundleID(string sku)
    {
        foreach (InAppProductDef ia in _def.InAppProducts)
        {
            if (ia.BundleID.ToLower() == sku.ToLower())
                return ia;
        }
        return null;
    }
}
