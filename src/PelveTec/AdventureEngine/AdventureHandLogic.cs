/*
 * An inventory that reports whether it currently holds any child element.
 */
namespace PelveTec.AdventureEngine{
	public  class AdventureHandLogic : AdventureInventoryLogic{
		public bool HasSomethingInHand(){
			return childs.Count > 0;
		}

		public bool IsFree(){
			return childs.Count == 0;
		}
	}
}
