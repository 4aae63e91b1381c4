/*
 * Holds item elements as children and raises events when items are added or removed by ID.
 */
using System.Linq;

namespace PelveTec.AdventureEngine{
	public class AdventureInventoryLogic : AdventureElementLogic{

		public event AdventureElementLogic.AdventureElementLogicEvent OnItemAdd;
		public event AdventureElementLogic.AdventureElementLogicEvent OnItemRemove;
		public event Adventure.GenericDelegateTHREESTRINGS OnDrop;

		#region UTILITY-FUNCTIONS
		/// <summary>
		/// Items are resolved by ID in the logic dictionary, so an element that is not registered
		/// there is ignored.
		/// </summary>
		public void Add(AdventureElementLogic elementLogic){
			AddItem(elementLogic.Def.ID);
		}
		
		public void Remove(AdventureElementLogic elementLogic){
			RemoveItem(elementLogic.Def.ID);
		}
		
		/// <summary>
		/// An unknown ID returns silently and fires no OnItemAdd event.
		/// </summary>
		public void AddItem(string elementName){
			AdventureElementLogic elem = Adventure.current.logic.GetElementByID(elementName);
			if(elem == null){
				return;
			}
			AddChild(elem);
			if(OnItemAdd!=null){
				OnItemAdd(this,elem);
			}
		}
		
		public void RemoveItem(string elementName){
			AdventureElementLogic elem = Adventure.current.logic.GetElementByID(elementName);
			if(elem == null){
				return;
			}
			RemoveChild(elem);
			if(OnItemRemove!=null){
				OnItemRemove(this,elem);
			}
		}

		/// <summary>
		/// The drop event carries this inventory's ID, followed by the two element IDs.
		/// </summary>
		public void DispatchDrop(string elementAID, string elementBID){
			if(OnDrop!=null){
				OnDrop(Def.ID,elementAID,elementBID);
			}
		}

		/// <summary>
		/// Snapshots the children first, because AddChild may change this list during the loop. The
		/// move calls AddChild directly, so no OnItemAdd or OnItemRemove events fire.
		/// </summary>
		public void MoveAllItemsTo(AdventureInventoryLogic otherInventory){

			var children = childs.ToArray();
			foreach(AdventureElementLogic elem in children){
				otherInventory.AddChild(elem);
			}
		}
		#endregion

		#region LOGIC-ELEMENT-DEFINITION
		public AdventureInventoryDef inventoryDef{
			get{
				return (AdventureInventoryDef)base.Def;
			}
		}
		#endregion
	}
}
