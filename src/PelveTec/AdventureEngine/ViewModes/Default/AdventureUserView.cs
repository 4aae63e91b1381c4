using UnityEngine;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
    /// <summary>
    /// Adventure user view.
    /// </summary>
    public class AdventureUserView : AdventureElementView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PelveTec.AdventureEngine.ViewModes.Default.AdventureUserView"/> class.
        /// </summary>
        public AdventureUserView()
            : base()
        {
        }

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            RefreshInventory();

            //Handles the custom components
            Adventure.current.ui.ActivateCustomComponents(GetType().Name);
        }

        /// <summary>
        /// Destroy this instance.
        /// </summary>
        public override void Destroy()
        {
            //Handles the destruction of custom components
            Adventure.current.ui.DestroyCustomCompoments(GetType().Name);

            base.Destroy();
        }

        /// <summary>
        /// Handle when the logic of the element changes parent.
        /// </summary>
        /// <param name="elementLogic">AdventureElement logic.</param>
        /// <param name="args">Arguments.</param>
        public override void hLogicParentChange(AdventureElementLogic elementLogic, object args)
        {
            base.hLogicParentChange(elementLogic, args);

            RefreshInventory();
        }

        /// <summary>
        /// Refreshes the inventory.
        /// </summary>
        protected void RefreshInventory()
        {
            IGUIInventory gUIInventory = Adventure.current.ui.CreateGUIInventory();

            gUIInventory.SetInventoryLogic(AdventureLogicUtils.Self.currentCharacterElement.inventory);
        }
    }
}
