/*
 * Runs the scraping mini-game. Initialize switches the default view into its mini-game state,
 * hooks the character inventory's OnDrop, adds a view element named incrostazione and starts
 * AMCARC08_SFI02_State0. Item drops are passed to whichever state is current. Exit unhooks the
 * handler and then lets the current state run its own Exit.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using MiniGames.AMCARC10SFI01;

public class AMCARC08_SFI02 : InteractiveBackGround
{
	public AMCARC08_SFI02():base()
	{}	
	
	public override void Initialize()
	{
		base.Initialize();
		(Adventure.current.view as AdventureView_Default).StateManager.Change<AdventureView_Default_State_MiniGame>();
		var ai = AdventureLogicUtils.Self.currentCharacterElement.inventory;
		if (ai != null) ai.OnDrop += hDropItem;
		PelveTec.AdventureEngine.Adventure.current.view.AddElement(PelveTec.AdventureEngine.MiniGamesUtils.CreateNewActiveViewElementOnGameObject("incrostazione","incrostazione"));
		_stateManager.Change(new AMCARC08_SFI02_State0(this));
	}
	
	public override void Exit()
	{
		base.Exit();
		var ai = AdventureLogicUtils.Self.currentCharacterElement.inventory;
		// Unsubscribing here stops the inventory from calling into this mini-game on later drops
		// after it has closed.
		if (ai != null) ai.OnDrop -= hDropItem;
		((AMCARC08_SFI02_BaseState)_stateManager.Current).Exit();
	}
	public void hDropItem(string inventoryID, string itemAID, string itemBID)
	{
		((AMCARC08_SFI02_BaseState)_stateManager.Current).OnColtellinoDrop(inventoryID, itemAID, itemBID);
	}
}
