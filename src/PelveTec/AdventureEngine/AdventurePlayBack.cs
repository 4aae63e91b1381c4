/*
 * Replay of a recorded game. running is true while a replay drives the game, so views that only
 * show something to a player, like the item zoom, are skipped.
 */
namespace PelveTec.AdventureEngine
{
	public static class AdventurePlayBack
	{
		public static bool running = false;
	}
}
