/*
 * Shows an on/off setting as a label plus a RadioBool marker, whose renderer is visible only when
 * the logic element's current inner value is "1". It follows the key-value button's pattern.
 * Initialize finds the text meshes and the marker and saves the original diffuse texture if there
 * is one. Update swaps in the fire texture when the selection changes. Click or Confirm advances
 * the logic element and raises OnClick.
 */
using UnityEngine;

public class MainMenuRadioButton : MainMenuActiveElement3D
{
    public delegate void ButtonEvent(IMainMenuActiveElement sender);
    public event ButtonEvent OnClick;
      
    protected Texture _originaMainTextTexture;
    protected TextMesh _mainText;
    protected TextMesh _shadowText;
    protected GameObject _valueGO;
    
    public MainMenuKeyValueLogicElement logic;
	
	
	
	public static MainMenuRadioButton Create(string id, MainMenuKeyValueLogicElement  logicElement)
    {
		GameObject newGo = Instantiate(Resources.Load("Prefabs/Common/MainMenuRadioButton")) as GameObject;
	    MainMenuRadioButton mmkvb = newGo.AddComponent<MainMenuRadioButton>();
		mmkvb.ID = id;
		mmkvb.logic = logicElement;
	    return mmkvb;
	}
	
    public override void Initialize ()
	{
        
		_mainText = gameObject.transform.FindChild("MainText").GetComponent<TextMesh>();
		_shadowText = gameObject.transform.FindChild("ShadowText").GetComponent<TextMesh>();
        _valueGO = gameObject.transform.FindChild("RadioBool").gameObject;
		
		UpdateContents();
        // Unlike the key-value button, this material read is not wrapped in a try block.
        if (_mainText.renderer.material.HasProperty("_Diffuse"))
        {
            _originaMainTextTexture = _mainText.renderer.material.GetTexture("_Diffuse");
        }
        
      
    }
	
	
	public override void UpdateContents()
	{
		_mainText.text = _shadowText.text = logic.label;
        // Any inner value other than "1" hides the marker, so values such as "0" or "true" both
        // show it as off.
        _valueGO.renderer.enabled = (logic.innerString == "1" );
		
	}
	
	
	public override void Update()
	{
        bool isSelectedBeforeMyUpdate = _amISelected;
		base.Update();
		
        // Without a saved texture the highlight swap is skipped, but the _Offset scroll below
        // still runs.
        if ((isSelectedBeforeMyUpdate != _amISelected) && (_originaMainTextTexture != null))
		{
            if (_amISelected)
			{
				
				_mainText.renderer.material.SetTexture("_Diffuse", Resources.Load("MainMenu/Materials/fire02") as Texture);
			} else {
				
				_mainText.renderer.material.SetTexture("_Diffuse", _originaMainTextTexture);
			}
			
		}
		
		if(_amISelected)
		{
		   _mainText.renderer.material.SetFloat("_Offset", Time.time);
		}
	
	}
	
	
	public override void Click()
	{
        base.Click();
        if(_over)
		{
		  this.SelectNext();
		  if(OnClick != null)
		     OnClick(this);
		}
	
	}	
	
	public override void Confirm()
	{
		base.Confirm();
		this.SelectNext();
		if(OnClick != null)
		     OnClick(this);
    
	}
	
	
	public void SelectNext()
	{
		this.logic.SelectNext();
         // With two options whose inner values are "0" and "1", stepping wraps between them, so
         // each click toggles the marker.
         _valueGO.renderer.enabled = (logic.innerString == "1" );   
	}
	
	
	public override void OnSelect()
	{
        
		AudioSource.PlayClipAtPoint(PelveTec.AdventureEngine.ResourcesManager.Self.LoadSfx("Sfx/short_whoosh3"), Camera.main.transform.position, PelveTec.AdventureEngine.ResourcesManager.Self.sfxVolume);
	
	}
	
	
}
