/*
 * An item element type with no behaviour beyond AdventureItemLogic.
 */
namespace PelveTec.AdventureEngine{
	public class AdventureGameInfoLogic : AdventureItemLogic{}
}
