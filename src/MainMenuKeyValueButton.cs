/*
 * Shows a setting as a label and a current value, both taken from the MainMenuKeyValueLogicElement
 * that Create assigns. Initialize finds the three text meshes, fills them, and saves the main
 * text's original diffuse texture if the material has that property. On the frame the selection
 * changes, Update swaps in the fire texture or restores the saved one, and while selected it
 * scrolls the texture through _Offset. Click (only when the pointer is over the button) and
 * Confirm step the logic to its next value, refresh the value text and raise OnClick.
 */
using UnityEngine;

public class MainMenuKeyValueButton : MainMenuActiveElement3D
{
    public delegate void ButtonEvent(IMainMenuActiveElement sender);
    public event ButtonEvent OnClick;
      
    protected Texture _originaMainTextTexture;

    protected TextMesh _mainText;
    protected TextMesh _shadowText;
    protected TextMesh _valueText;

    public MainMenuKeyValueLogicElement logic;
	
	
	
	public static MainMenuKeyValueButton Create(string id, MainMenuKeyValueLogicElement  logicElement)
    {
		GameObject newGo = Instantiate(Resources.Load("Prefabs/Common/MainMenuKeyValueButton")) as GameObject;
	    MainMenuKeyValueButton mmkvb = newGo.AddComponent<MainMenuKeyValueButton>();
		mmkvb.ID = id;
		mmkvb.logic = logicElement;
	    return mmkvb;
	}
	
    public override void Initialize ()
	{
		
		_mainText = gameObject.transform.FindChild("MainText").GetComponent<TextMesh>();
		_shadowText = gameObject.transform.FindChild("ShadowText").GetComponent<TextMesh>();
		_valueText = gameObject.transform.FindChild("ValueText").GetComponent<TextMesh>();
		
		UpdateContents();
        // Any exception while reading the material is swallowed, which leaves the saved texture
        // null.
        try
        {
            if (_mainText.renderer.material.HasProperty("_Diffuse"))
            {
                _originaMainTextTexture = _mainText.renderer.material.GetTexture("_Diffuse");
            }
        }
        catch (System.Exception)
        {
        }
      
    }
	
	
	public override void UpdateContents()
	{
		_mainText.text = _shadowText.text = logic.label;
		_valueText.text = logic.valueString;
		
	}
	
	
	public override void Update()
	{
        bool isSelectedBeforeMyUpdate = _amISelected;
		base.Update();
		
        // With a null saved texture the highlight swap is skipped, but the _Offset scroll below
        // still runs while selected.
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
		// Only the value text is refreshed here; the label text is left as it was.
		this._valueText.text = logic.valueString;
	}
	
	
	public override void OnSelect()
	{
        
		AudioSource.PlayClipAtPoint(PelveTec.AdventureEngine.ResourcesManager.Self.LoadSfx("Sfx/short_whoosh3"), Camera.main.transform.position, PelveTec.AdventureEngine.ResourcesManager.Self.sfxVolume);
	
	}
	
	
}
