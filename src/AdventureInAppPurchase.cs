/*
 * Builds the list of in-app products enabled for the current sub-version, connects the Amazon
 * store callbacks, and applies completed purchases by writing each product's settings into
 * PlayerPrefs. Initialize reads the product list from SubVersioningDef.CurrentVersion, and every
 * later purchase lookup walks the list it fills. On Amazon builds, a product-data reply only ends
 * the wait indicator, while a purchase receipt flows through hProductPurchasedAmazon into
 * MakeInAppProductPurchaseAffectTheGame. Full-version and per-language unlocks are plain
 * PlayerPrefs string flags. Message, WaitBegin and WaitEnd show a modal and a spinner parented
 * under a placeholder object in the scene.
 */
using System;
using System.Collections.Generic;
using PelveTec.AdventureEngine;
using UnityEngine;

public class AdventureInAppPurchase {

    const string FULL_VERSION_PURCHASED_KEY = "FULL_VERSION_PURCHASED";
    const string LANGUAGE_ENABLED_PREFIX = "LANGUAGE_ENABLED_";
    /// <summary>
    /// Set only at the end of Initialize, so repeated calls return early; an exception partway
    /// through leaves it false, and the next call rebuilds the list.
    /// </summary>
    static bool _initialized = false;

    /// <summary>
    /// Null until Initialize runs; afterwards it holds the entries of IAPManager.Self.productsDef
    /// whose ID appears in the version's InAppProducts text, in productsDef order.
    /// </summary>
    static List<InAppProductDef> _productsDefOfThisVersion;
    public static List<InAppProductDef> productsOfThisVersion {
        get { return _productsDefOfThisVersion; }
    }

    /// <summary>
    /// Chiamato con 99% chiamata da GameMenu dopo aver inizializzato il SubVersioningDef
    /// </summary>
    public static void Initialize()
    {
        if (_initialized)
        {
            return;
        }

        _productsDefOfThisVersion = new List<InAppProductDef>();
        
        string inAppProducts = SubVersioningDef.CurrentVersion.InAppProducts;
        if (!string.IsNullOrEmpty(inAppProducts))
        {
            //ciclo sui prodotti possibili
            foreach (InAppProductDef prodDef in IAPManager.Self.productsDef)
            {
                // An ID matches only when a comma follows it, so the list text needs a comma after
                // every entry, including the last: with "GOLD,LANG_EN," both entries match, with
                // "GOLD,LANG_EN" only GOLD does.
                if (inAppProducts.Contains(prodDef.ID+","))
                {
                    //ho trovato uno dei prodotti
                    _productsDefOfThisVersion.Add(prodDef);
                }
            }
        }

        Debug.Log("Questa versione ha " + _productsDefOfThisVersion.Count + " prodotti");
        // Store requests use BundleID, not ID, so the array holds one bundle identifier per
        // selected product, in list order.
        string[] bundleIDs = new string[_productsDefOfThisVersion.Count];
        for (int i = 0; i < _productsDefOfThisVersion.Count; i++)
        {
            bundleIDs[i] = _productsDefOfThisVersion[i].BundleID;
            Debug.Log("--->compongo richiesta ProductData con " + _productsDefOfThisVersion[i].BundleID);
        }


        // Only the Amazon branch registers callbacks and requests item data; other builds get the
        // product list but no listeners from here.
        if (SubVersioningDef.IsAmazon)
        {
            //spawn dello script che estende la classe astratta IAPManager
            //quindi definendo i comportamenti degli eventi
            if (GameObject.Find("AmazonIAPManager") == null)
            {
                // The prefab is spawned only when no object named AmazonIAPManager exists, and it
                // is renamed so this Find sees it on later calls.
                ResourcesManager.Self.GetGameObjectFromPrefab("Services/AmazonIAPManager", new Vector3()).name="AmazonIAPManager";
            }

            Debug.Log("*(A1)***************************************************************************************************");

            //definizione dell'azione che avviene quando i dati sono arrivati
            //(attenzione che gli eventi possono fare riferimento solo a un metodo predefinito come segue)
            IAPManager.Self.OnProductDataAmazon += hProductDataRecievedAmazon;

            Debug.Log("*(A2)***************************************************************************************************");

            //richiesta della lista dei prodotti disponibili nel negozio
            AmazonIAP.initiateItemDataRequest(bundleIDs);

            Debug.Log("*(A3)***************************************************************************************************");

            //definizione dell'azione da eseguire quando un prodotto è confermato
            IAPManager.Self.OnProductPurchasedAmazon += hProductPurchasedAmazon;  
        }
        else
        {
        }
        
        _initialized = true;
    }

    public static void MakeInAppProductPurchaseAffectTheGame(string productID)
	{
		Debug.Log(productID+" purchased");
		
		// Any spinner left by WaitBegin is removed before the settings are applied, whether or not
		// the product is found.
		AdventureInAppPurchase.WaitEnd();
		foreach(InAppProductDef pd in _productsDefOfThisVersion) {
			// Receipt identifiers are compared with BundleID; the first matching product is
			// applied, and the method then returns.
			if(pd.BundleID==productID) {
				foreach(PlayerPrefsSetting pps in pd.PlayerPrefsSettings) {
					// A value containing a plus is an increment: with a stored 3 and the value
					// "+5", 3 + 5 = 8 is written as an int, and a key never set counts as 0;
					// int.Parse throws if the rest is not an integer. Any other value overwrites
					// the key as a string.
					if(pps.Value.Contains("+")) {
						int valueInMemory=PlayerPrefs.GetInt(pps.Key,0);
						Debug.LogWarning(productID+" ["+pps.Key+"] +++ "+pps.Value);
						int valueToSum=int.Parse(pps.Value.Replace("+",string.Empty));
						PlayerPrefs.SetInt(pps.Key,valueInMemory+valueToSum);
					}
					else {
						Debug.LogWarning(productID+" ["+pps.Key+"] <=="+pps.Value);
						PlayerPrefs.SetString(pps.Key,pps.Value);
					}
				}
				AdventureInAppPurchase.Message(ResourcesManager.Self.GetText(LanguageModes.GetTextLangID(),"SUCCESSFULLY_PURCHASED"));
				return;
			}
		}
		// Reached only when no product of this version has the given BundleID; the user sees an
		// error modal and nothing is stored.
		Message("ERROR: the purchased "+productID+" not found in this version");
		Debug.LogError("IAP ERROR: the purchased "+productID+" not found in this subversion, check subversions.xml");
	}

    /// <summary>
    /// Definita funzione attaccata all'evento hProductPurchasedAmazon di IAPManager
    /// Viene invocato alla fine dell'acquisto di un determinato prodotto
    /// </summary>
    /// <param name="receipt"></param>
    public static void hProductPurchasedAmazon(AmazonReceipt receipt)
    {
        MakeInAppProductPurchaseAffectTheGame(receipt.sku);
    }

    /// <summary>
    /// Definisce l'azione da compiere quando l'evento OnProductDataAmazon viene "attivato"
    /// ovvero alla fine di ciascuna richiesta di dati sui prodotti
    /// </summary>
    /// <param name="unavailableSkus"></param>
    /// <param name="availableItems"></param>
    public static void hProductDataRecievedAmazon(List<string> unavailableSkus, List<AmazonItem> availableItems)
    {
        // The item lists are not read; the reply only ends the wait indicator.
        Debug.Log("*********************************hProductDataRecievedAmazon");

        WaitEnd();
    }

    public static bool FullVersionPuchased
	{
		// Only the exact string "true" counts; a missing key defaults to "false".
		get { return PlayerPrefs.GetString(FULL_VERSION_PURCHASED_KEY, "false") == "true"; }
	}
	
	/// <summary>
	/// Each language has its own key, LANGUAGE_ENABLED_ followed by the ID, and uses the same exact
	/// "true" rule.
	/// </summary>
	public static bool IsLanguagePurchased(string langID)
	{
		return PlayerPrefs.GetString(LANGUAGE_ENABLED_PREFIX + langID, "false") == "true";
	}
	
	/// <summary>
	/// The modal is kept only when an object named IAPModalPlaceHolder exists; otherwise it is
	/// destroyed at once and the message never shows. The text is upper-cased.
	/// </summary>
	public static void Message(string msg)
	{
		GameObject modal = ResourcesManager.Self.GetGameObjectFromCommonPrefab("IAPModal");
		if(modal != null)
		{
			modal.transform.FindChild("Message").GetComponent<TextMesh>().text = msg.ToUpper();
			GameObject ph = GameObject.Find("IAPModalPlaceHolder");
			if(ph == null)
			{
				GameObject.Destroy(modal);
			}
			else
			{
				modal.transform.parent = ph.transform;
				modal.transform.localPosition = Vector3.zero;
			}
		}
	}
	
	public static void WaitBegin()
	{
		// Clears any earlier spinner first, so repeated calls do not stack spinners.
		AdventureInAppPurchase.WaitEnd();
		GameObject wait = ResourcesManager.Self.GetGameObjectFromCommonPrefab("WaitRotator");
		if(wait == null)
		{
			return;
		}
		// Renamed so that WaitEnd can find it by name.
		wait.name = "WaitRotator";
		GameObject ph = GameObject.Find("IAPModalPlaceHolder");
		if(ph == null)
		{
			GameObject.Destroy(wait);
		}
		else
		{
			wait.transform.parent = ph.transform;
			wait.transform.localPosition = Vector3.zero;
		}
	}
	
	public static void WaitEnd()
	{
		// Loops because Find returns one object at a time; DestroyImmediate removes each one
		// before the next search, so every object named WaitRotator is removed.
		do
		{
			GameObject.DestroyImmediate(GameObject.Find("WaitRotator"));
		} while (GameObject.Find("WaitRotator") != null);
		Debug.Log("WAIT END---->"+Environment.StackTrace);
	}
	
	public static void Test1()
	{
	}
	
	public static void PurchaseFullVersion()
	{
		PlayerPrefs.SetString(FULL_VERSION_PURCHASED_KEY, "true");
	}
	
	/// <summary>
	/// Deleting the key makes FullVersionPuchased read false again.
	/// </summary>
	public static void RemoveFullVersion()
	{
		PlayerPrefs.DeleteKey(FULL_VERSION_PURCHASED_KEY);
	}
	
	public static void PurchaseLanguage(string langID)
	{
		PlayerPrefs.SetString(LANGUAGE_ENABLED_PREFIX + langID, "true");
	}
	
	/// <summary>
	/// Deleting the key makes IsLanguagePurchased read false again for that language.
	/// </summary>
	public static void RemoveLanguage(string langID)
	{
		PlayerPrefs.DeleteKey(LANGUAGE_ENABLED_PREFIX + langID);
	}
}
