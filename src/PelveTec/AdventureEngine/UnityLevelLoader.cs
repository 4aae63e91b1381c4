/*
 * Loads a Unity level by name and calls back with that name once it is loaded, on the first frame
 * after the load was asked for. It lives on one object kept across loads, reached through Self. A
 * load asked for before the previous one has called back replaces it, and only the last level's
 * callback runs.
 */
using UnityEngine;

namespace PelveTec.AdventureEngine
{
	public class UnityLevelLoader : MonoBehaviour
	{
		protected static UnityLevelLoader _instance;

		protected string _levelName;
		protected Adventure.GenericDelegateSTRING _onLoaded;
		protected int _loadFrame;

		public static UnityLevelLoader Self
		{
			get
			{
				if (_instance == null)
				{
					GameObject gameObject = new GameObject("_UNITYLEVELLOADER");
					DontDestroyOnLoad(gameObject);
					_instance = gameObject.AddComponent<UnityLevelLoader>();
				}
				return _instance;
			}
		}

		public void Load(string levelName, Adventure.GenericDelegateSTRING onLoaded)
		{
			_levelName = levelName;
			_onLoaded = onLoaded;
			_loadFrame = Time.frameCount;

			Application.LoadLevel(levelName);
		}

		void Update()
		{
			if (_onLoaded == null || Time.frameCount <= _loadFrame)
			{
				return;
			}

			Adventure.GenericDelegateSTRING onLoaded = _onLoaded;
			_onLoaded = null;
			onLoaded(_levelName);
		}
	}
}
