/*
 * Shows one in-app product as a menu button. Create instantiates the shared product prefab and
 * stores the product definition. Initialize loads the icon, caches the child objects and fills the
 * title, description and price from the Amazon product whose sku matches the definition's bundle
 * ID. Update flashes the text and background on the frame the button becomes selected and switches
 * the background flashes off on deselect. Click and Confirm both call Buy, which sends an Amazon
 * purchase request unless a modal, a wait rotator or the connection lock is present, and then
 * raise OnClick.
 */
using UnityEngine;
using PelveTec.AdventureEngine;


public class MainMenuIAPButtonV4Amazon : MainMenuActiveElement3D
{
  
    public delegate void ButtonEvent(IMainMenuActiveElement sender);
    public event ButtonEvent OnClick;
      
    public InAppProductDef productDef;

	
	protected GameObject _Title;
	protected GameObject _Description;
	protected GameObject _Price;
	protected GameObject _Buy;
    protected GameObject _BuyButton;
	protected GameObject _Background;
	
	
	public static MainMenuIAPButtonV4Amazon Create(string id, InAppProductDef productDef)
    {
		GameObject newGo = Instantiate(Resources.Load("Prefabs/Common/MainMenuIAPProductButtonV4")) as GameObject;
        newGo.name = "BT_"+id;
	    MainMenuIAPButtonV4Amazon mmddl = newGo.AddComponent<MainMenuIAPButtonV4Amazon>();
		mmddl.productDef = productDef;
		mmddl.ID = id;

	    return mmddl;
	}
	
    public override void Initialize ()
	{
		// productDef has to be set before Initialize runs, because the icon path is built from it;
		// Create sets it.
		gameObject.transform.FindChild("Icon").renderer.material.mainTexture = Resources.Load("MainMenu/IAP/" + productDef.Icon) as Texture;
		
		_Title = gameObject.transform.FindChild("Title").gameObject;
		_Description = gameObject.transform.FindChild("Description").gameObject;
		_Price = gameObject.transform.FindChild("Price").gameObject;
		_Buy = gameObject.transform.FindChild("Buy").gameObject;
		_BuyButton = gameObject.transform.FindChild("BuyButton").gameObject;
		_Background = gameObject.transform.FindChild("Background").gameObject;
		
		
		_Buy.GetComponent<TextMesh>().text = ResourcesManager.Self.GetText(LanguageModes.currentDialogueText.GetLangID(), "Shop");
		
        AmazonItem _item = null;
		// While the Amazon product list is still null, nothing in this block runs and the prefab's
		// text stays as it is.
		if(IAPManager.Self.productsDataAMAZON != null)
		{
			foreach(AmazonItem ai in IAPManager.Self.productsDataAMAZON)
			{
				if(ai.sku == productDef.BundleID)
				{
					_item = ai;
					break;
				}
			}
			
			// When no sku matches, the title, description and price keep the prefab's text.
			if(_item != null)
            {
                _Title.GetComponent<TextMesh>().text = _item.title.ToUpper();
		        _Description.GetComponent<TextMesh>().text = _item.description.ToUpper();
			    _Price.GetComponent<TextMesh>().text = _item.price;			
            }
			
            UpdateContents();
		}
      
    }
	
	
	public override void UpdateContents()
	{
		//No needs
		
	}
	
	
	public override void Update()
	{
        bool isSelectedBeforeMyUpdate = _amISelected;
		base.Update();
		
        if (isSelectedBeforeMyUpdate!= _amISelected)
		{
            if (_amISelected)
			{
				GameObjectUtils.FlashFxOnText(_Title);
				GameObjectUtils.FlashFxOnText(_Description);
				GameObjectUtils.FlashFxOnText(_Price);
				GameObjectUtils.FlashFxOnText(_Buy);
				GameObjectUtils.FlashFxOn(_Background);
				GameObjectUtils.FlashFxOn(_BuyButton);
				
                AudioSource.PlayClipAtPoint(PelveTec.AdventureEngine.ResourcesManager.Self.LoadSfx("Sfx/short_whoosh3"), Camera.main.transform.position);
               
			} else {

				// Deselect only switches off the background and buy-button flashes.
				GameObjectUtils.FlashFxOff(_Background);
				GameObjectUtils.FlashFxOff(_BuyButton);
			}
			
		}
		
	
	}
    
    
	public override void Click()
	{
        // While an IAPModal object exists, the click is ignored completely, including the base
        // handling.
        if(GameObject.Find("IAPModal") != null)
            return;

        base.Click();
        if(_over) { 
            this.Buy();
            // OnClick fires even when Buy has returned early at one of its guards.
            if(OnClick != null)
                OnClick(this);
        }
		
	}	
	
	public override void Confirm()
	{
		
		base.Confirm();
		// Confirm skips the IAPModal check here, but Buy repeats that check itself.
		this.Buy();
        if(OnClick != null)
            OnClick(this);
    
	}
	
	public void Buy()
	{
		
		
		if(GameObject.Find("IAPModal") != null)
            return;
        
        if(GameObject.Find("WaitRotator") != null)
            return;
		
		
		if(IAPModalScript.locked == true) //locked during connection.....
			return;
		
		Debug.Log("COMPRA " + productDef.BundleID + ":::: " + System.Environment.StackTrace);
        AdventureInAppPurchase.WaitBegin();
		AmazonIAP.initiatePurchaseRequest(productDef.BundleID);
        
	}
	
	public override void OnSelect()
	{
        
		// Unlike the default button, these sounds are played without the sfx volume argument.
		AudioSource.PlayClipAtPoint(PelveTec.AdventureEngine.ResourcesManager.Self.LoadSfx("Sfx/short_whoosh3"), Camera.main.transform.position);
	
	}
	
	
}
