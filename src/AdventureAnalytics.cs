/*
 * Keeps a single lazily created instance: the first read of Self constructs it and calls
 * Initialize. Every method except BeginGameSession has an empty body, so the logging calls made
 * through Adventure.stats have no effect. BeginGameSession is the only one that changes state. It
 * clears the hint counter and the step count and records the session start time.
 */
using UnityEngine;

public class AdventureAnalytics
{
	private const long GAMEID					= 0L;
	private const string GUID					= "YOUR_GAME_GUID";
	private const string KEY					= "YOUR_GAME_KEY";
		
	private static AdventureAnalytics _instance;
	
	private int _gameSession_nAiutiDivini = 0;
	private float _gameSession_startTime = 0f;
	private float _gameSession_steps = 0f;
	
	public static AdventureAnalytics Self
	{
		get
		{
			// The null check runs only on the first read, so Initialize runs once per process
			// unless _instance is cleared.
			if(_instance == null)
			{
				_instance = new AdventureAnalytics();
				_instance.Initialize();
			}
			return _instance;
		}
	}
	
	public AdventureAnalytics()
	{
	
	}
	
	public void Initialize()
	{
	}
	
	public void LogMainMenu(string stateName)
	{
	}
	
	public void LogNewGame(string mode)
	{
	}
	
	public void ClickOn(string elementID)
	{
	}
	
	public void SceneMouseClick()
	{
	}
	
	public void SceneMoveTarget(Vector3 target)
	{
	}
	
	public void DialogueDuration(string dialogueID, float val)
	{
	}
	
	public void ElementStateChange(string elementID, string stateID)
	{
	}
	
	public void ClickOnAiutoDivino()
	{
	}
	
	public void SceneChanged(string sceneName)
	{
	}
	
	public void ClickOnIAPProduct(string iapID)
	{
	}
	
	public void OpenURL(string url, string name, string groupID)
	{
	}
	
	public void CopyCode()
	{
	}
	
	public void BeginGameSession()
	{
		_gameSession_nAiutiDivini = 0;
		// Time.time is Unity's seconds since the game started, so the session start is kept on the
		// game clock, not on wall-clock time.
		_gameSession_startTime = Time.time;
		_gameSession_steps = 0;
	}
	
	public void EndGameSession()
	{
	}
	
	public void EndGame(int percentage, int time)
	{
	}
	
	public void TriggerGoal(string goalID)
	{
	}
}
