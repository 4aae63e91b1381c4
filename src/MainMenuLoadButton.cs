/*
 * Shows one save slot as a menu button; a negative index means the autosave slot and any other
 * index a standard slot. Create places the button under a named placeholder and calls
 * CheckDisabled, which reads slot names from PlayerPrefs and disables the button while the slot is
 * unused. Initialize fills the text from the same PlayerPrefs data and, if the button is disabled,
 * halves the alpha of every child whose name starts with MainMenuLoad. A click on an enabled
 * button starts an hourglass and a fade-out and disables the button, and when the fade ends it
 * asks MainMenu to load the slot's index.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class MainMenuLoadButton : MainMenuActiveElement3D
{
    public delegate void ButtonEvent(IMainMenuActiveElement sender);
    public event ButtonEvent OnClick;
    protected Texture _originalTextTexture;


    protected TextMesh _mainText;
	protected TextMesh _shadowText;
	
	
    public string text = PelveTec.AdventureEngine.ResourcesManager.SAVESYSTEMKEYS_EMPTYSLOTNAME;
    public int index;
    public bool disabled;

    public static MainMenuLoadButton Create(int index, string placeHolderGameObjectName)
    {
		GameObject newGo = Instantiate(Resources.Load("Prefabs/Common/MainMenuLoadButton")) as GameObject;
		newGo.transform.parent = GameObject.Find(placeHolderGameObjectName).transform;      
		newGo.transform.localPosition = new Vector3( 0,0,0);    
	    MainMenuLoadButton mmlb = newGo.AddComponent<MainMenuLoadButton>();
		mmlb.ID = "loadButton" + index;
		mmlb.index = index;
        mmlb.CheckDisabled();
		
	    return mmlb;
	}
	
    public void CheckDisabled()
    {
        if (this.index < 0)
        { //Autosave slot
            // The default "AutoSave" also acts as the no-save marker, so the button stays disabled
            // while the stored name is missing or equals it.
            string autoSaveName = PlayerPrefs.GetString(PelveTec.AdventureEngine.ResourcesManager.SAVESYSTEMKEYS_AUTOSAVESLOTNAME, "AutoSave");
            if (autoSaveName == "AutoSave")
            {
                //Hide savebuttons, can not be used until we get a savegame
                this.disabled = true;
            }
        }
        else
        { //Standard slots
            string maxSlots = PlayerPrefs.GetString(PelveTec.AdventureEngine.ResourcesManager.SAVESYSTEMKEYS_SLOTS, PelveTec.AdventureEngine.ResourcesManager.SAVESYSTEMKEYS_SLOTS_DEFAULT);
            // The stored string is split into one name per slot, and FixSlotsNumberArray adjusts
            // the array before this.index reads from it.
            string[] slotsarray = maxSlots.Split(PelveTec.AdventureEngine.ResourcesManager.SAVESYSTEMKEYS_SEPARATOR);
            slotsarray = PelveTec.AdventureEngine.ResourcesManager.FixSlotsNumberArray(slotsarray);
            string slotName = slotsarray[this.index];
            // The comparison ignores case and outer spaces, so a stored name that differs from the
            // empty-slot name only in those ways still counts as empty.
            if (slotName.Trim().ToLower() == PelveTec.AdventureEngine.ResourcesManager.SAVESYSTEMKEYS_EMPTYSLOTNAME.Trim().ToLower())
            {
                //Hide savebuttons, can not be used until we get a savegame
                this.disabled = true;
            }
        }
    }
	
    public override void Initialize ()
	{
		
		_mainText = gameObject.transform.FindChild("MainText").GetComponent<TextMesh>();
		_shadowText = gameObject.transform.FindChild("ShadowText").GetComponent<TextMesh>();
		
		// The original texture is saved before any highlight, so that deselect can put it back.
		_originalTextTexture = _mainText.renderer.material.GetTexture("_Diffuse");
		UpdateContents();
          
          
        if(this.disabled)
        {
             System.Collections.Generic.List<Transform> childStarWith  = GameObjectUtils.GetChildsWithNameStartWith("MainMenuLoad", gameObject.transform);
             foreach(Transform childOfMine in childStarWith)
             {
                if(childOfMine.renderer != null)
                {
                    
                    Color cNow = childOfMine.renderer.material.GetColor("_TintColor");
                    // Halving the tint alpha dims the part; for example, an alpha of 0.8 becomes
                    // 0.4.
                    cNow.a = cNow.a/2;
                    childOfMine.renderer.material.SetColor("_TintColor",cNow);
                }
             }

        }
    }
	
	public override void UpdateContents()
	{

        if (this.index < 0)
        { //Autosave slot
            string autoSaveName = PlayerPrefs.GetString(PelveTec.AdventureEngine.ResourcesManager.SAVESYSTEMKEYS_AUTOSAVESLOTNAME, "AutoSave");

            // For the autosave slot, the stored name is shown, or "AutoSave" when none has been
            // saved.
            string label = autoSaveName;
            _mainText.text = _shadowText.text = label; 

        }
        else
        { //Standard slots
            string maxSlots = PlayerPrefs.GetString(PelveTec.AdventureEngine.ResourcesManager.SAVESYSTEMKEYS_SLOTS, PelveTec.AdventureEngine.ResourcesManager.SAVESYSTEMKEYS_SLOTS_DEFAULT);
            string[] slotsarray = maxSlots.Split(PelveTec.AdventureEngine.ResourcesManager.SAVESYSTEMKEYS_SEPARATOR);
            slotsarray = PelveTec.AdventureEngine.ResourcesManager.FixSlotsNumberArray(slotsarray);
            string slotName = slotsarray[this.index];
            string label = slotName;
            _mainText.text = _shadowText.text = label;

        }
		
	}
	
	
	public override void Update()
	{
        // A disabled button also skips base.Update, so its selection state and highlight are not
        // updated.
        if (this.disabled)
            return;
		
        bool isSelectedBeforeMyUpdate = _amISelected;
		base.Update();
		
        if (isSelectedBeforeMyUpdate != _amISelected)
		{
            if (_amISelected)
			{
				
				_mainText.renderer.material.SetTexture("_Diffuse", Resources.Load("MainMenu/Materials/fire02") as Texture);
               
			} else {
				
				_mainText.renderer.material.SetTexture("_Diffuse", _originalTextTexture);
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
        // This check also covers Confirm, which calls ClickDo without testing _over.
        if (this.disabled)
            return;

        //Do Fade ---
        FadeScript.CreateHourGlass();
        FadeScript fs = FadeScript.Self.FadeOut();
        fs.OnEnd += hFadeOutComplete_DispatchLoad;
        // Setting disabled at once blocks further clicks and stops Update while the fade runs.
        disabled = true;

	}

    /// <summary>
    /// Runs as the fade's OnEnd handler and passes the slot index to MainMenu, which is negative
    /// for the autosave slot.
    /// </summary>
    public void hFadeOutComplete_DispatchLoad()
    {
        //say main menu, load!
        MainMenu.instance.DispatchLoad(this.index);
    }
	
}
