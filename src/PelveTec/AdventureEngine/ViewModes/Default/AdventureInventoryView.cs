/*
 * Registers an inventory element with the adventure view but builds no child views, because
 * CreateChildsView is empty; the other overrides only call the base class.
 */
using UnityEngine;

using PelveTec.AdventureEngine;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
    public class AdventureInventoryView : AdventureElementView
    {
		public AdventureInventoryView() : base() {}
		
        public override void Initialize()
        {
            base.Initialize();
            CreateChildsView();
        }

        public override void CreateChildsView()
        {
        }

        public override void Destroy()
        { 
            base.Destroy();
        }

        public override void hLogicChildsChange(AdventureElementLogic elementLogic, object args)
        {
            base.hLogicChildsChange(elementLogic, args);
        }
    }
}
