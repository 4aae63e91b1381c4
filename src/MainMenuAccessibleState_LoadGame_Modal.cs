/*
 * Confirms loading one save slot. It speaks the slot name and then a confirmation prompt, and OK
 * starts the game from that slot; Escape goes back to the slot list.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class MainMenuAccessibleState_LoadGame_Modal : MainMenuAccessibleState 
{
	public MainMenuAccessibleElement_SaveSlot selectedSlot;
	
	protected bool _alreadyLoaded = false;
	
	protected bool _slotSpeechEnded = false;
	protected int  _speechSteps = 0;
	
	public override void Initialize ()
	{
		base.Initialize ();
		
	}
	
	public override void Update ()
	{
		base.Update ();
		// The steps advance only while the reader is idle, so the slot name finishes before the
		// prompt starts. After step 1, _speechSteps is 2 and neither case matches, so nothing more
		// is spoken.
		if(!_slotSpeechEnded && !SentenceReader.Self.isPlaying())
		{
			switch(_speechSteps)
			{
			case 0:
				// The key is the slot-name prefix plus slotIndex; if no name is stored, the
				// default accessible slot name is spoken instead.
				string saveSlotName = PlayerPrefs.GetString(ResourcesManager.SAVESYSTEMKEYS_SLOTNAME_NAME+selectedSlot.slotIndex,AdventureAccessibility.GetAccessibleSlotName());
				SentenceReader.Self.PlaySaving(SentenceReader.Self.GetReaderLangID(), saveSlotName);
				_speechSteps++;
				break;
				
			case 1:
				SentenceReader.Self.PlaySentence("_confirm_mobile");
				_speechSteps++;
				break;
			}
		}
		
	}
	
	public override void CheckChangeState ()
	{
		base.CheckChangeState ();
		
		if(OnPressEscape())
		{
			ChangeState<MainMenuAccessibleState_LoadGame>();
		}
		
		if(OnPressOk())
		{
			if(!_alreadyLoaded)
			{	
				Debug.Log(selectedSlot.slotIndex +"  >"+selectedSlot.slotName+"<");
				
				// Slot indices start at 1, so slot 1 loads START+1.
				MainMenuAccessible.Self.slotIndexToLoad = ResourcesManager.SAVESYSTEM_ACCESSIBILITY_STARTSLOT+selectedSlot.slotIndex;
				StartAGame();
			}
			
			_alreadyLoaded = true;
		}
	}
}
