/*
 * Runs the options screen of the main menu. On entry it finds the scene containers for each
 * settings group and the preview panels, then builds the localization key-value rows plus two
 * radio buttons. Each group opener passes its container to ClearCurrentSubList, which fades out
 * the old rows and repositions the new container. AddKeyValue and AddRadio then stack the new rows
 * inside it using a running index. Update slides the preview and the sub-list toward fixed targets
 * and shows only the preview parts matching the selected row's ID suffix (_dia, _des or _int). A
 * dialogue, subtitle or dubbing language that is neither free in the demo nor purchased is reset
 * to its first value; for dialogue or subtitles the purchase screen is then opened.
 */
using System;
using UnityEngine;
using PelveTec.States;
using PelveTec.AdventureEngine;

public class MainMenuState_Options : MainMenuState
{
    /// <summary>
    /// Path prefix under Resources for preview textures. SetPreviewElementTexture appends names
    /// such as "Interface_" followed by the chosen value.
    /// </summary>
    const string RESOURCES_PREVIEW_TEXTURES_PATH = "MainMenu/OptionPreview/";

    /// <summary>
    /// Local position that the active sub-list lerps toward each frame in Update.
    /// </summary>
    protected static Vector3 _listPosTarget = new Vector3(1.196053f, -0.7494144f, 0);

    protected GameObject _localizationContainer;
    protected GameObject _gamePlayContainer;
    protected GameObject _fxContainer;

    protected GameObject _previewRootContainer;
    protected GameObject _previewDialoguesContainer;
    protected GameObject _previewDescriptionContainer;
    protected GameObject _previewInterfaceContainer;

    /// <summary>
    /// The selection Update last acted on; preview visibility is recomputed only when the current
    /// selection differs from it.
    /// </summary>
    protected IMainMenuActiveElement _lastSelected;
    
    /// <summary>
    /// Shorthand for the MainMenuOptions singleton; this class uses it and MainMenuOptions.Self
    /// interchangeably.
    /// </summary>
    protected static MainMenuOptions optionsDef { get { return MainMenuOptions.Self; } }
    /// <summary>
    /// Created on the first dubbing change, parented to the main camera, and reused for every later
    /// preview.
    /// </summary>
    private GameObject _audioSource;

    
    public MainMenuState_Options() : base() { }
    

    /// <summary>
    /// Container of the rows now shown. It stays null until the first ClearCurrentSubList call, and
    /// while it is null Update skips the slide and the preview logic.
    /// </summary>
    protected GameObject _subList;
    /// <summary>
    /// Slot number for the next added row. ClearCurrentSubList resets it to 0; AddKeyValue,
    /// AddRadio and hClickOnUnified advance it.
    /// </summary>
    protected int _subListCreationIndex;
    protected string _subState = string.Empty;

    public override void CreateElements()
    {
        base.CreateElements();

        this.AddButton(MainMenuDefaultButton.Create("Back", "[Back]", "OptionBackPlaceHolder", 0.75f, "MainMenuDefaultButton")).OnClick += hClickOnBack;

        _localizationContainer = GameObject.Find("LocalizationContainer");
        _gamePlayContainer = GameObject.Find("GamePlayContainer");
        _fxContainer = GameObject.Find("FxContainer");
        
        _previewRootContainer = GameObject.Find("Preview");
        _previewDialoguesContainer = GameObject.Find("PreviewDialoguesContainer");
        _previewDescriptionContainer = GameObject.Find("PreviewDescriptionContainer");
        _previewInterfaceContainer = GameObject.Find("PreviewInterfaceContainer");
        
        // Must come after the Find calls, because it uses _localizationContainer as the new
        // sub-list.
        hClickOnUnified();
        
        // Starts the preview 27 units to the left so that Update can lerp it back to the origin.
        _previewRootContainer.gameObject.transform.localPosition = new Vector3(-27, 0, 0);
    }

    public override void Update()
    {
        base.Update();

        // Each frame covers 4*deltaTime of the remaining distance, which is about 6.7% per frame
        // at 60 fps, so the preview approaches the origin gradually.
        _previewRootContainer.gameObject.transform.localPosition = Vector3.Lerp(_previewRootContainer.gameObject.transform.localPosition, Vector3.zero, 4f * Time.deltaTime);
        

        if (_subList != null)
        {
            // LIST SLIDE UP/DOWN    
            _subList.transform.localPosition = Vector3.Lerp(_subList.transform.localPosition, _listPosTarget, 5 * Time.deltaTime);
            
            // When nothing is selected this return skips the preview check, but the slide above
            // has already run.
            if (elementMananger.currentSelected == null)
                return;

            if (elementMananger.currentSelected != _lastSelected)
            {
                if (_previewDialoguesContainer != null)
                    SetGameObjectRendererRecursive(_previewDialoguesContainer, elementMananger.currentSelected.ID.Contains("_dia"));

                if (_previewDescriptionContainer != null)
                    SetGameObjectRendererRecursive(_previewDescriptionContainer, elementMananger.currentSelected.ID.Contains("_des"));

                if (_previewInterfaceContainer != null)
                    SetGameObjectRendererRecursive(_previewInterfaceContainer, elementMananger.currentSelected.ID.Contains("_int"));

                _lastSelected = elementMananger.currentSelected;
            }
        }
    }

    public override void Destroy()
    {
        // Both preview containers are made active again before the base teardown. They are found
        // in CreateElements, so that must have run first.
        _previewDescriptionContainer.SetActiveRecursively(true);
        _previewDialoguesContainer.SetActiveRecursively(true);
        base.Destroy();
    }

    public void hClickOnFx(IMainMenuActiveElement sender)
    {
        ClearCurrentSubList(this._fxContainer);
        this._subState = sender.ID;

        // Each row pairs a label key with a value held by MainMenuOptions.Self, and clicks on any
        // of these rows go to hUpdateFx.
        AddKeyValue(MainMenuKeyValueButton.Create("InGameMusic", new MainMenuKeyValueLogicElement("[InGameMusic]", MainMenuOptions.Self.Fx_InGameMusic))).OnClick += hUpdateFx;
        AddKeyValue(MainMenuKeyValueButton.Create("Sfx", new MainMenuKeyValueLogicElement("[Sfx]", MainMenuOptions.Self.Fx_Sfx))).OnClick += hUpdateFx;
        AddKeyValue(MainMenuKeyValueButton.Create("GfxMode", new MainMenuKeyValueLogicElement("[GfxMode]", MainMenuOptions.Self.Fx_GfxMode))).OnClick += hUpdateFx;
    }

    public void hClickOnGamePlay(IMainMenuActiveElement sender)
    {
        ClearCurrentSubList(this._gamePlayContainer);
        this._subState = sender.ID;

        AddKeyValue(MainMenuKeyValueButton.Create("Solution", new MainMenuKeyValueLogicElement("[Solution]", optionsDef.GamePlay_AutoSolution))).OnClick += hUpdateGamePlay;
        // The _int suffix ties this row to the interface preview in Update, and hUpdateGamePlay
        // looks it up by this exact ID.
        AddKeyValue(MainMenuKeyValueButton.Create("Interface_int", new MainMenuKeyValueLogicElement("[Interface]", optionsDef.GamePlay_Interface))).OnClick += hUpdateGamePlay;
        AddKeyValue(MainMenuKeyValueButton.Create("Hint", new MainMenuKeyValueLogicElement("[Hint]", optionsDef.GamePlay_Hint))).OnClick += hUpdateGamePlay;
        AddKeyValue(MainMenuKeyValueButton.Create("Accessibility", new MainMenuKeyValueLogicElement("[Accessibility]", optionsDef.GamePlay_Accessibility))).OnClick += hUpdateGamePlay;

        AddKeyValue(MainMenuKeyValueButton.Create("Commands", new MainMenuKeyValueLogicElement("[Commands]", optionsDef.GamePlay_Commands))).OnClick += hUpdateGamePlay;
    }

    public void hClickOnLocalization(IMainMenuActiveElement sender)
    {
        ClearCurrentSubList(this._localizationContainer);   // SUB LIST POSITION FOR SWIPE
        this._subState = "Localization";

        // DialoguesText_dia and Subtitles_dia must match the lookups in hUpdateLocalization.
        // Dubbing goes to hUpdateDubbing instead, which plays a sample clip before the shared
        // update.
        AddKeyValue(MainMenuKeyValueButton.Create("DialoguesText_dia"  , new MainMenuKeyValueLogicElement("[DialoguesText]", optionsDef.Localization_DialoguesText))).OnClick += hUpdateLocalization;
        AddKeyValue(MainMenuKeyValueButton.Create("ToggleDialoguesText_dia"  , new MainMenuKeyValueLogicElement("[DialoguesTextToggle]", optionsDef.Localization_ToggleDialogueText))).OnClick += hUpdateLocalization;
        AddKeyValue(MainMenuKeyValueButton.Create("Dubbing_dia"        , new MainMenuKeyValueLogicElement("[Dubbing]", optionsDef.Localization_Dubbing))).OnClick += hUpdateDubbing;
        AddKeyValue(MainMenuKeyValueButton.Create("Subtitles_dia"      , new MainMenuKeyValueLogicElement("[Subtitles]", optionsDef.Localization_SubTitles))).OnClick += hUpdateLocalization;
    }

    /// <summary>
    /// Builds the same four localization rows as hClickOnLocalization, then skips one slot and adds
    /// the two radio buttons. This is the list the screen opens with.
    /// </summary>
    public void hClickOnUnified()
    {
        ClearCurrentSubList(this._localizationContainer);   // SUB LIST POSITION FOR SWIPE
        this._subState = "Localization";

        AddKeyValue(MainMenuKeyValueButton.Create("DialoguesText_dia"       , new MainMenuKeyValueLogicElement("[DialoguesText]", optionsDef.Localization_DialoguesText   ))).OnClick += hUpdateLocalization;
        AddKeyValue(MainMenuKeyValueButton.Create("ToggleDialoguesText_dia" , new MainMenuKeyValueLogicElement("[DialoguesTextToggle]", optionsDef.Localization_ToggleDialogueText))).OnClick += hUpdateLocalization;
        AddKeyValue(MainMenuKeyValueButton.Create("Dubbing_dia"             , new MainMenuKeyValueLogicElement("[Dubbing]", optionsDef.Localization_Dubbing              ))).OnClick += hUpdateDubbing;
        AddKeyValue(MainMenuKeyValueButton.Create("Subtitles_dia"           , new MainMenuKeyValueLogicElement("[Subtitles]", optionsDef.Localization_SubTitles            ))).OnClick += hUpdateLocalization;

        // Skips a row slot so the radios start one step lower. After four rows the index is 4; it
        // becomes 5, so the first radio sits at y -3.5 - 5*2.293516, about -14.97.
        _subListCreationIndex++;

        AddRadio(MainMenuRadioButton.Create("DialogueController", new MainMenuKeyValueLogicElement("[DialogueController]", MainMenuOptions.Self.GamePlay_DialogueController)));
        AddRadio(MainMenuRadioButton.Create("Dislessia", new MainMenuKeyValueLogicElement("[Dislessia]", MainMenuOptions.Self.GamePlay_Dislessia)));     
    }

    public override void hClickOnBack(IMainMenuActiveElement sender)
    {
        Debug.Log("Back");
        this._stateManager.Change(new MainMenuState_MainMenu());
    }

    /// <summary>
    /// Adds the row through the base, reparents it under the current sub-list and places it by
    /// index. Row 0 sits at y -7.225979, row 1 at about -9.52, and each later row 2.293516 lower.
    /// _subList must already be set, so ClearCurrentSubList has to run first.
    /// </summary>
    public override MainMenuKeyValueButton AddKeyValue(MainMenuKeyValueButton button)
    {
        var instance = base.AddKeyValue(button);
        instance.transform.parent = _subList.transform;
        instance.transform.localPosition = new Vector3(-8, -7.225979f - (_subListCreationIndex * 2.293516f));
        
        _subListCreationIndex++;
        return instance;
    }

    /// <summary>
    /// Stacks rows the same way as AddKeyValue, but at x 4.820063 with a base y of -3.5, and it
    /// shares the same running index.
    /// </summary>
    public override MainMenuRadioButton AddRadio(MainMenuRadioButton button)
    {
        var instance = base.AddRadio(button);
        instance.transform.parent = _subList.transform;
        instance.transform.localPosition = new Vector3(4.820063f, -3.5f - (_subListCreationIndex * 2.293516f));

        _subListCreationIndex++;
        return instance;
    }

    protected override void ManageSwipe(Vector2 delta)
    {
        base.ManageSwipe(delta);

        Vector2 swipeUnit = new Vector2(Screen.width / 3f, Screen.height / 5f);
        // Here a negative delta.y beyond a fifth of the screen height goes back, the opposite sign
        // from the game-mode and load screens.
        if (delta.y < -swipeUnit.y)
        {
            hClickOnBack(null);
        }
    }

    //////////////
    ////////////// UPDATE EVENTS

    public void hUpdateLocalization(IMainMenuActiveElement sender)
    {
        // Both rows exist only while a localization list is shown, and the casts assume these IDs
        // belong to key-value buttons.
        MainMenuKeyValueButton dialogueButton = (MainMenuKeyValueButton)elementMananger.GetElement("DialoguesText_dia");
        MainMenuKeyValueButton subTitleButton = (MainMenuKeyValueButton)elementMananger.GetElement("Subtitles_dia");
        string old = dialogueButton.logic.innerString;
        string newsub = subTitleButton.logic.innerString;
        
        
        // The variant suffixes are fixed at 1, so for a dialogue text value X the texture is
        // DialoguesText_X_1.
        string subID = "1";
        string desciptionID = "1";

        // When dialogue text is off, the NULL variant is shown whatever value is selected.
        if(LanguageModes.isTextOn)
            SetPreviewElementTexture("BGPrev_dialogueText", "DialoguesText_" + old + "_" + subID);
        else
            SetPreviewElementTexture("BGPrev_dialogueText", "DialoguesText_NULL_" + subID);

        SetPreviewElementTexture("BGPrev_subtitles", "Subtitles_" + newsub + "_" + subID);
        // The description preview follows the subtitle value, not a separate description setting.
        SetPreviewElementTexture("BGPrev_descriptions", "Description_" + newsub + "_" + desciptionID);

        
        foreach(IMainMenuActiveElement el in _elementManager.elements)
        {
            el.UpdateContents();
        }

        // A locked value is reset to index 0, and the method calls itself to redraw the previews
        // before the purchase state is requested. The recursion continues only while a value still
        // fails the check.
        if(!CheckDemoLanguage(dialogueButton.logic))
        {
            Debug.LogError("COMPRA "+dialogueButton.logic);
            dialogueButton.logic.Select(0);
            hUpdateLocalization(null);

            this._stateManager.Change(new MainMenuState_InAppPurchase());
        }
            
        
        if(!CheckDemoLanguage(subTitleButton.logic))
        {
            Debug.LogError("COMPRA "+subTitleButton.logic);
            subTitleButton.logic.Select(0);
            hUpdateLocalization(null);

            this._stateManager.Change(new MainMenuState_InAppPurchase());
        }
    }

    public void hUpdateDubbing(IMainMenuActiveElement sender)
    {
        // A locked dubbing value is reset to index 0 and the previews are redrawn, but this path
        // requests no purchase state.
        MainMenuKeyValueButton dubbingButton = (MainMenuKeyValueButton)elementMananger.GetElement("Dubbing_dia");
        if(!CheckDemoLanguage(dubbingButton.logic))
        {
            Debug.LogError("COMPRA "+dubbingButton.logic);
            dubbingButton.logic.Select(0);
            hUpdateLocalization(null);
        }

        // Creates one camera-attached AudioSource on first use and reuses it for every later
        // preview.
        if(_audioSource == null)
        {
            _audioSource = new GameObject("_AUDIOSOURCE");
            _audioSource.transform.parent = Camera.main.transform;
            _audioSource.transform.localPosition = Vector3.zero;
            _audioSource.AddComponent<AudioSource>();
        }
            

        // The clip arguments are constants, so the chosen dubbing value does not change which clip
        // is requested here.
        AudioClip clip = ResourcesManager.Self.LoadDubbingAudioClip("eymerich","amcarc05-sa01_0");
        
        _audioSource.audio.clip = clip;
        // Stopping first makes a click during playback restart the sample from the beginning. The
        // volume follows the sfx setting.
        _audioSource.audio.Stop();
        _audioSource.audio.volume = ResourcesManager.Self.sfxVolume;
        _audioSource.audio.Play();
        
        hUpdateLocalization(sender);
    }

    public void hUpdateGamePlay(IMainMenuActiveElement sender)
    {
        // For an interface value X the preview becomes MainMenu/OptionPreview/Interface_X.
        string newInt = ((MainMenuKeyValueButton)elementMananger.GetElement("Interface_int")).logic.innerString;
        SetPreviewElementTexture("BGPrev_interface", "Interface_" + newInt);
    }

    public void hUpdateFx(IMainMenuActiveElement sender)
    {
        
    }

    /// <summary>
    /// Each child of the old list gets a KeyValueButtonFadeOutScript rather than being destroyed
    /// here. The new container then jumps to x -20, Update lerps it toward _listPosTarget, and row
    /// numbering restarts at 0.
    /// </summary>
    protected void ClearCurrentSubList(GameObject newSubListGo)
    {
        
        if (_subList != null)
        {
            for (int i = 0; i < _subList.transform.childCount; i++)
            {
                _subList.transform.GetChild(i).gameObject.AddComponent<KeyValueButtonFadeOutScript>();                
            }
        }

        _subList = newSubListGo;
        _subList.transform.localPosition = new Vector3(-20, - 0.4505825f, 0);
        _subListCreationIndex = 0;
    }

    protected void SetPreviewElementTexture(string gameObjecName, string textureName)
    {
        // A name that matches no active object is logged instead of thrown. If the texture is
        // missing, Resources.Load returns null and null is assigned.
        GameObject go = GameObject.Find(gameObjecName);
        if (go)
            go.renderer.material.mainTexture = Resources.Load(RESOURCES_PREVIEW_TEXTURES_PATH + textureName) as Texture;
        else
            Debug.LogError("go '" + gameObjecName + "' not found");
    }

    /// <summary>
    /// Only renderers are toggled, so hidden parts stay active and keep running. The recursion
    /// walks the whole subtree depth-first.
    /// </summary>
    public static void SetGameObjectRendererRecursive(GameObject go, bool val)
    {
        if (go.renderer != null)
            go.renderer.enabled = val;

        int childCount = go.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            SetGameObjectRendererRecursive(go.transform.GetChild(i).gameObject, val);
        }
    }

    protected bool CheckDemoLanguage(MainMenuKeyValueLogicElement keyvaluepair)
    {
        // Checks run in order: "NULL" passes, then an empty demo list passes everything, then a
        // value found in the demo list, then a purchased language. The demo list is a string, so
        // matching is by substring; with a list "ita,eng" the value "en" also passes.
        string idProduct = keyvaluepair.innerString;
        if(idProduct == "NULL")
            return true;


        if(string.IsNullOrEmpty(SubVersioningDef.CurrentVersion.DemoVersion_BaseLangs))
            return true;
        
        if(SubVersioningDef.CurrentVersion.DemoVersion_BaseLangs.Contains(idProduct))
            return true;
        

        if(AdventureInAppPurchase.IsLanguagePurchased(idProduct))
            return true;
        
        return false;
    }
}
