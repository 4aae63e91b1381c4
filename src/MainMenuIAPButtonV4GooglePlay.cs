/*
 * Shows one Google Play product as a menu button, using the sku, title, description and price
 * handed to Create. Initialize uses the sku to look up a product definition, but only to pick the
 * icon. It then caches the child objects, writes the description into both the title and the
 * description fields, and shows the price with its commas replaced by dots. Selection highlighting
 * and sounds work as in the Amazon button. Click and Confirm call Buy, which passes the sku to
 * GoogleIAB.purchaseProduct with no modal or lock checks, and then raise OnClick.
 */
using UnityEngine;
using PelveTec.AdventureEngine;


public class MainMenuIAPButtonV4GooglePlay : MainMenuActiveElement3D
{
  
    public delegate void ButtonEvent(IMainMenuActiveElement sender);
    public event ButtonEvent OnClick;
      
 
    public string sku;
	public string title;
	public string desc;
	public string price;
	
	protected GameObject _Title;
	protected GameObject _Description;
	protected GameObject _Price;
	protected GameObject _Buy;
    protected GameObject _BuyButton;
	protected GameObject _Background;
	
	
	public static MainMenuIAPButtonV4GooglePlay Create(string id, string sku, string title, string desc, string price)
    {
		GameObject newGo = Instantiate(Resources.Load("Prefabs/Common/MainMenuIAPProductButtonV4")) as GameObject;
        newGo.name = "BT_"+id;
	    MainMenuIAPButtonV4GooglePlay mmddl = newGo.AddComponent<MainMenuIAPButtonV4GooglePlay>();
		
        mmddl.ID = id;
		
		mmddl.sku = sku;
		mmddl.title = title;
		mmddl.desc = desc;
		mmddl.price = price;
		
		
	    return mmddl;
	}
	
    public override void Initialize ()
	{
		
		// A null definition only means no icon texture is set; the rest of Initialize still runs.
		InAppProductDef iapdd = IAPManager.Self.GetInAppProductDeffromProductBundleID(sku);
		if(iapdd != null)
			gameObject.transform.FindChild("Icon").renderer.material.mainTexture = Resources.Load("MainMenu/IAP/" + iapdd.Icon) as Texture;
		
		_Title = gameObject.transform.FindChild("Title").gameObject;
		_Description = gameObject.transform.FindChild("Description").gameObject;
		_Price = gameObject.transform.FindChild("Price").gameObject;
		_Buy = gameObject.transform.FindChild("Buy").gameObject;
		_BuyButton = gameObject.transform.FindChild("BuyButton").gameObject;
		_Background = gameObject.transform.FindChild("Background").gameObject;
		
		
		_Buy.GetComponent<TextMesh>().text = ResourcesManager.Self.GetText(LanguageModes.currentDialogueText.GetLangID(), "Shop");
		
		
		
		{
			// This overwrites the stored price field itself, so "1,99" becomes "1.99" and stays
			// that way afterwards.
			price = price.Replace(",", ".");//GP USES COMMAS
			_Title.GetComponent<TextMesh>().text = desc;
			_Description.GetComponent<TextMesh>().text = desc;
			_Price.GetComponent<TextMesh>().text = price;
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
        // An open IAPModal blocks the click; Confirm has no such check and always reaches Buy.
        if(GameObject.Find("IAPModal") != null)
            return;

        base.Click();
        if(_over) { 
            this.Buy();
            if(OnClick != null)
                OnClick(this);
        }
		
			
		
	}	
	
	public override void Confirm()
	{
		
		base.Confirm();
		this.Buy();
        if(OnClick != null)
           OnClick(this);
    
	}
	
	public void Buy()
	{
		
		// Each branch passes the same string the sku holds, so every sku reaches purchaseProduct
		// unchanged.
		if(sku == "help.pack1")
			 GoogleIAB.purchaseProduct("help.pack1");
		else 
		if(sku == "help.pack2")
			 GoogleIAB.purchaseProduct("help.pack2");
		else 
		if(sku == "help.pack3")
			 GoogleIAB.purchaseProduct("help.pack3");
		else
			 GoogleIAB.purchaseProduct(sku);
		
			
			
		
	}
	
	public override void OnSelect()
	{
        
		AudioSource.PlayClipAtPoint(PelveTec.AdventureEngine.ResourcesManager.Self.LoadSfx("Sfx/short_whoosh3"), Camera.main.transform.position);
	
	}
	
	
}
