/*
 * Builds a menu button from a Resources prefab, parents it under a placeholder object found by
 * name, and shows a localized label in both its main and shadow text. Each frame, Update compares
 * the selection flag before and after the base update, so the glow, texture and sound changes run
 * only on the frame the selection changes. Click and Confirm both lead to ClickDo, which plays one
 * of four random click sounds and then raises OnClick.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class MainMenuDefaultButton : MainMenuActiveElement3D
{
    public delegate void ButtonEvent(IMainMenuActiveElement sender);
    public event ButtonEvent OnClick;

    public  ButtonOnFireScript rollover;

    protected TextMesh _mainText;
	protected TextMesh _shadowText;
    public string unlocalizedLabel;

    public string prefabName;	

    /// <summary>
    /// The scale multiplies the prefab's own scale, so a scale of 2 on a prefab scaled 0.5 gives 1.
    /// The text meshes are only looked up in Initialize, so UpdateContents and Update need
    /// Initialize to have run first.
    /// </summary>
    public static MainMenuDefaultButton Create(string id, string label, string placeHolderGameObjectName, float scale = 1, string prefabName = "MainMenuDefaultButton")
    {
		GameObject newGo = Instantiate(Resources.Load("Prefabs/Common/" + prefabName)) as GameObject;
		newGo.transform.parent = GameObject.Find(placeHolderGameObjectName).transform;      
		newGo.transform.localPosition = new Vector3( 0,0,0);
		newGo.transform.localScale = newGo.transform.localScale * scale;
	    MainMenuDefaultButton mmab = newGo.AddComponent<MainMenuDefaultButton>();
		mmab.ID = id;
		mmab.unlocalizedLabel = label;
        mmab.prefabName = prefabName;
		
		return mmab;
    }


    public string label{
		
		get
		{
            // The label is localized on every read, so a language change appears after the next
            // UpdateContents call.
            return MainMenu.instance.LocalizationWrapper(unlocalizedLabel);
		}

	}
	
	
    public override void Initialize ()
	{
		rollover = gameObject.AddComponent<ButtonOnFireScript>();   //Script that performs the roll-over effect on the button.
	 
    	_mainText = gameObject.transform.FindChild("MainText").GetComponent<TextMesh>();
		_shadowText = gameObject.transform.FindChild("ShadowText").GetComponent<TextMesh>();

		UpdateContents();
    }
	
	
	public override void UpdateContents()
	{

		_mainText.text = _shadowText.text = label;
		
	}
	
	
	public override void Update()
	{
        // Taking the flag before base.Update lets this method detect a selection change made by
        // the base class in the same frame.
        bool isSelectedBeforeMyUpdate = _amISelected;
		base.Update();
		
        if (isSelectedBeforeMyUpdate != _amISelected)
		{
            if(_amISelected)
            {
               // Only the default prefab gets the rollover glow; buttons built from other prefab
               // names still get the texture swap and the sound.
               if(prefabName == "MainMenuDefaultButton")  
                {
                      rollover.PlayTurnOn();  //Button glow up.
                }                 
               
               _mainText.renderer.material.SetTexture("_Diffuse", Resources.Load("MainMenu/Materials/fire02") as Texture);
               AudioSource.PlayClipAtPoint(PelveTec.AdventureEngine.ResourcesManager.Self.LoadSfx("Sfx/short_whoosh3"), Camera.main.transform.position, PelveTec.AdventureEngine.ResourcesManager.Self.sfxVolume);
            }
			else{
				  if(prefabName == "MainMenuDefaultButton")
                    {
                        rollover.PlayTurnOff();   //Button turn off. 
                    }
               // On deselect the diffuse texture is cleared to null rather than set back to a
               // saved texture.
               _mainText.renderer.material.SetTexture("_Diffuse", null);
			}
			
		}
		
		if(_amISelected)
		{
		   // Feeding Time.time into _Offset keeps the texture scrolling for as long as the button
		   // stays selected.
		   _mainText.renderer.material.SetFloat("_Offset", Time.time);
		}
	
	}
	
	public override void Click()
	{
        base.Click();
        // Click acts only when the pointer is over the button, while Confirm always reaches
        // ClickDo.
        if(_over)
		  this.ClickDo();
	
	}	
	
	public override void Confirm()
	{
		base.Confirm();
		this.ClickDo();
	
	}
	
	protected static AudioClip _tempSfx;
	protected void ClickDo()
	{
		// The integer Range excludes its upper bound, so rnd is 0 to 3 and the clip name is one of
		// Sdeng0 to Sdeng3.
		int rnd = UnityEngine.Random.Range(0,4);
		_tempSfx = PelveTec.AdventureEngine.ResourcesManager.Self.LoadSfx("Sfx/Sdeng" + rnd);
		AudioSource.PlayClipAtPoint(_tempSfx, Camera.main.transform.position, PelveTec.AdventureEngine.ResourcesManager.Self.sfxVolume);
		
		if(OnClick != null)
		    OnClick(this);
	
	}

}
