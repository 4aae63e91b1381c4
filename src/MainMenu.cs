/*
 * The 3D main menu: owns the menu's state machine and its pointer input, and tells the main state
 * how the player leaves it (play, continue, or load a slot) through OnPlay, OnContinue and OnLoad.
 * InitializeView builds the input manager and opens the first menu state, of the V4 family unless
 * the sub-version's MenuVersion names the older one. Update runs the input, then the current state,
 * and hands a pointer release to the state as a click. LocalizationWrapper turns a "[Key]" label
 * into the text of the current text language.
 */
using UnityEngine;
using PelveTec.States;
using PelveTec.Inputs;
using PelveTec.AdventureEngine;

public class MainMenu : Stateable
{
	protected const string MENUVERSION_V4 = "V4";

	protected static MainMenu _instance = null;

	/// <summary>
	/// Set by Destroy and cleared by InitializeView; the element manager stops reading the input
	/// while it is set.
	/// </summary>
	public static bool Destroyed = false;

	public static MainMenu instance
	{
		get
		{
			if(_instance == null) _instance = new MainMenu();

			return _instance;
		}
	}

	public event Adventure.GenericDelegateVOID OnPlay;
	public event Adventure.GenericDelegateVOID OnContinue;
	public event Adventure.GenericDelegateINT OnLoad;

	protected IInputManager _inputManager;

	public IInputManager inputManager
	{
		get { return _inputManager; }
	}

	public MainMenuState currentState
	{
		get { return StateManager.Current as MainMenuState; }
	}

	public MainMenu()
	{
		Initialize();
	}

	public void InitializeView()
	{
		_inputManager = new InputManagerMouse();
		Destroyed = false;

		string menuVersion = SubVersioningDef.CurrentVersion.MenuVersion;
		if(string.IsNullOrEmpty(menuVersion) || menuVersion == MENUVERSION_V4)
			StateManager.Change<MainMenuState_MainMenuV4>();
		else
			StateManager.Change<MainMenuState_MainMenu>();
	}

	public void Update()
	{
		_inputManager.Update();
		StateManager.Update();

		// A click is the release of the pointer; the selected element checks that the pointer is
		// still over it.
		if(_inputManager.IsMouseUp() && currentState != null)
			currentState.pointerClick();
	}

	public void Destroy()
	{
		StateManager.Destroy();
		Destroyed = true;
	}

	public string LocalizationWrapper(string label)
	{
		// "[Play]" is the text whose descriptive_id is "Play"; a label without brackets, or a key
		// with no text, shows as it is.
		if(!label.StartsWith("[") || !label.EndsWith("]"))
			return label;

		string key = label.Substring(1, label.Length - 2);
		string text = ResourcesManager.Self.GetText(LanguageModes.GetTextLangID(), key);
		return string.IsNullOrEmpty(text) ? key : text;
	}

	public void DispatchPlay()
	{
		if(OnPlay != null) OnPlay();
	}

	public void DispatchContinue()
	{
		if(OnContinue != null) OnContinue();
	}

	public void DispatchLoad(int slotIndex)
	{
		if(OnLoad != null) OnLoad(slotIndex);
	}
}
