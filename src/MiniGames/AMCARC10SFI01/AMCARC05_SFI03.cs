/*
 * Scene that enters State0, switches the default adventure view into its mini-game state, and
 * subscribes to inventory drops. Each drop is passed to whichever state is current, so each state
 * decides what a drop means. Initialize also adds seven view elements, on layer1 to layer7, and
 * plays an opening line. Exit removes the drop handler so later drops no longer reach this scene.
 */
using PelveTec.AdventureEngine;
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

using MiniGames.AMCARC10SFI01;
using UnityEngine;

public class AMCARC05_SFI03 : InteractiveBackGround
{

    public AMCARC05_SFI03()
    {
    }

    public override void Initialize()
    {
        base.Initialize();

        // The state is set before the drop subscription, so a drop forwarded after Initialize has
        // a current state to go to.
        _stateManager.Change(new AMCARC05_SFI03_State0(this));

        (Adventure.current.view as AdventureView_Default).StateManager.Change<AdventureView_Default_State_MiniGame>();

        // If there is no inventory, no handler is attached and this scene receives no drops.
        AdventureInventoryLogic logic = AdventureLogicUtils.Self.currentCharacterElement.inventory;
        if (logic != null)
        {
            logic.OnDrop += hDropItem;
        }

        Adventure.current.view.AddElement(MiniGamesUtils.CreateNewActiveViewElementOnGameObject("layer1", "Gemma1_1"));
        Adventure.current.view.AddElement(MiniGamesUtils.CreateNewActiveViewElementOnGameObject("layer2", "Gemma2_1"));
        Adventure.current.view.AddElement(MiniGamesUtils.CreateNewActiveViewElementOnGameObject("layer3", "Gemma3_1"));
        Adventure.current.view.AddElement(MiniGamesUtils.CreateNewActiveViewElementOnGameObject("layer4", "Gemma4_1"));
        Adventure.current.view.AddElement(MiniGamesUtils.CreateNewActiveViewElementOnGameObject("layer5", "Gemma5_1"));
        Adventure.current.view.AddElement(MiniGamesUtils.CreateNewActiveViewElementOnGameObject("layer6", "Gemma6_1"));
        Adventure.current.view.AddElement(MiniGamesUtils.CreateNewActiveViewElementOnGameObject("layer7", "Gemma7_1"));
        
        
        Talk("851", "851");

    }

    public override void Exit()
    {
        base.Exit();

        AdventureInventoryLogic logic = AdventureLogicUtils.Self.currentCharacterElement.inventory;
        if (logic != null)
        {
            // Undoes the subscription made in Initialize. Without it, the handler would keep
            // forwarding drops after the scene exits.
            logic.OnDrop -= hDropItem;
        }
    }

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// The current state is cast to the base state type and handles the drop through OnItemDrop.
    /// </summary>
    public void hDropItem(string inventoryID, string itemAID, string itemBID)
    {
        (_stateManager.Current as AMCARC05_SFI03_BaseState).OnItemDrop(inventoryID, itemAID, itemBID);
    }

}





#region States
namespace MiniGames.AMCARC10SFI01
{
    public class AMCARC05_SFI03_BaseState : MiniGameState
    {
        protected AMCARC05_SFI03 _parent = null;
        protected float _time = 0;

        public AMCARC05_SFI03_BaseState(AMCARC05_SFI03 parent_)
        {
            _parent = parent_;
        }

        public override void Update()
        {
            base.Update();
            _time += Time.deltaTime;
        }

        /// <summary>
        /// Does nothing by default, so states that do not override it ignore drops.
        /// </summary>
        public virtual void OnItemDrop(string inventoryID, string itemAID, string itemBID)
        {

        }
    }
}
#endregion
