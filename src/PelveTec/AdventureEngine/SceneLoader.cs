/*
 * Loads the Unity scene of an adventure scene or mini-game (its SceneName variable) and calls back
 * with the scene's name once it is loaded; the loading itself is the Unity level loader's.
 */
namespace PelveTec.AdventureEngine
{
	public class SceneLoader
	{
		protected static SceneLoader _instance;

		public static SceneLoader Self
		{
			get
			{
				if (_instance == null)
				{
					_instance = new SceneLoader();
				}
				return _instance;
			}
		}

		public void Load(string sceneName, Adventure.GenericDelegateSTRING onLoaded)
		{
			UnityLevelLoader.Self.Load(sceneName, onLoaded);
		}
	}
}
