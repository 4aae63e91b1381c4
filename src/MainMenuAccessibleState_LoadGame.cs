/*
 * Lists the accessible save slots, speaks the menu name, and gives a hint after 2 s. OK on a slot
 * opens the load confirmation modal with that slot, and Escape returns to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;
using PelveTec.AdventureEngine;

public class MainMenuAccessibleState_LoadGame : MainMenuAccessibleState 
{
	Dictionary<int,string> _slots = new Dictionary<int, string>();
	
	public override void Initialize ()
	{
		base.Initialize ();
		
		SentenceReader.Self.PlaySentence("_mainmenu_loadgame");
		
		AutomationCommand.AutomationCommandEvent callback = delegate() {
			SentenceReader.Self.PlaySentence("_select_menusave_mobile");

		};
		
		Timer(2f,callback);
	}
	
	protected override void InitializeElements ()
	{
		base.InitializeElements ();
		_slots = AdventureAccessibility.GetAccessibleSaveSlots();
		
		// Only the count of the dictionary is used, not its keys. With 3 saves the elements are
		// added as SaveSlot3, SaveSlot2, SaveSlot1, highest first.
		for (int i = _slots.Values.Count; i >= 1; i--) 
		{
			AddElement(MainMenuAccessibleElement_SaveSlot.Create("SaveSlot"+i,"select Slot"+i,i,null,null));
		}
	}
	
	public override void CheckChangeState ()
	{
		base.CheckChangeState ();
		
		if(OnPressEscape())
		{
			ChangeState<MainMenuAccessibleState_Main>();
		}
	}
	
	public override void hOnElementOk (MainMenuAccessibleElement element)
	{
		MainMenuAccessibleElement_SaveSlot terget = element as MainMenuAccessibleElement_SaveSlot;
		
		// The chosen element is handed to the modal, which later reads its slotIndex.
		ChangeState<MainMenuAccessibleState_LoadGame_Modal>().selectedSlot = terget;
		
	}
}
