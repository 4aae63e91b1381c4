/*
 * Runs a note-choosing puzzle: observing a note opens a fading image of it, and observing the
 * paper then checks that choice. The scene class builds the clickable elements, steers the camera
 * with the mouse, and forwards each note or paper action to the current AMCARC10_SFI01_BaseState,
 * which holds the puzzle logic.
 */
using System.Collections.Generic;

using PelveTec.AdventureEngine;
using static PelveTec.AdventureEngine.ActionLogic;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.Events;
using PelveTec.States;
using UnityEngine;

public class AMCARC10_SFI01 : InteractiveBackGround
{
	public Transform _animIntroCameraTarget;
	
	public List<IAdventureElementView> _NotesIO;
	public IAdventureElementView _PaperIO;
	
	private GameObject _currentNoteGO;
	
	protected Vector2 _lastMousePos;
	
	public int _autoSolutionRightID = 2;
	public string _autoSolutonRightNoteName = "Note03";
	
	public AMCARC10_SFI01 ()
	{
	}
	
	public override void Initialize()
	{
		base.Initialize();
		
		setupPaper();
		setupNotes();
		
		// State0 and State1 read this target every frame, so it has to be found before State0 is
		// entered.
		_animIntroCameraTarget = GameObject.Find("MainCameraIntroTarget").transform;
		
		_stateManager.Change(new MiniGames.AMCARC10SFI01.AMCARC10_SFI01_State0(this));
		
        Talk("783", "AMCARC10_SFI01_diag00");
		
	}
	
	public override void Update()
	{
		base.Update();
		
		// Mouse delta since the last frame, inverted and divided by 50. Example: moving the cursor
		// 100 px right gives (-2, 0), which adds 2 degrees of yaw (clamped to 338–345) and 0.2 to
		// camera x. Vertical motion is divided by a further 5, and pitch is clamped to 3–6.
		Vector2 mouseDiff = (_lastMousePos - (Vector2)Input.mousePosition)/50.0f;
		
		Camera.main.transform.rotation = Quaternion.Euler(Mathf.Clamp(Camera.main.transform.rotation.eulerAngles.x + mouseDiff.y/5.0f, 3f, 6f) ,Mathf.Clamp(Camera.main.transform.rotation.eulerAngles.y - mouseDiff.x, 338f, 345f), Camera.main.transform.rotation.eulerAngles.z);
		Camera.main.transform.position = new Vector3(Camera.main.transform.position.x - mouseDiff.x/10.0f, Camera.main.transform.position.y, Camera.main.transform.position.z);
		
		_lastMousePos = Input.mousePosition;
	}
	
	public void setupNotes()
	{
		_NotesIO = new List<IAdventureElementView>();
		GameObject notesGO = GameObject.Find("AMCARC10-SFI01_Notes");
		// Notes are added in child order, and State0's solution step clicks index 2.
		for(int i = 0; i < notesGO.transform.childCount; i++)
		{
			Transform child = notesGO.transform.GetChild(i);
			IAdventureElementView el = MiniGamesUtils.CreateNewActiveViewElementOnGameObject(child.gameObject.name, "OBSERVE", new ActionEvent(OnNoteObserve));
			_NotesIO.Add(el);
		}
	}
	
	public void unsetNotes()
	{
		foreach (IAdventureElementView el in _NotesIO)
		{
			MiniGamesUtils.DestroyActiveViewElementOnGameObject(el, true);
		}
		_NotesIO = new List<IAdventureElementView>();
	}
	
	public void setupPaper()
	{
		_PaperIO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("paper", "OBSERVE", new ActionEvent(OnPaperObserve));
	}
	
	public void unsetPaper()
	{
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(_PaperIO, true);
		_PaperIO = null;
	}
	
	/// <summary>
	/// The note's name also selects its texture under Resources. The quad starts at the note's
	/// position and then follows the camera as its child. It is scaled to 0.05, and its collider is
	/// turned off so it catches no clicks.
	/// </summary>
	public void hClickOnNote(string gameObjectNoteName)
	{
		_currentNoteGO = GameObject.CreatePrimitive(PrimitiveType.Quad);
		_currentNoteGO.renderer.material = new Material (Shader.Find("Particles/Additive"));
		
		_currentNoteGO.renderer.material.mainTexture = Resources.Load("MiniGames/AMCARC10_SFI01/Textures/"+ gameObjectNoteName) as Texture;  
		_currentNoteGO.transform.position = GameObject.Find(gameObjectNoteName).transform.position;
		_currentNoteGO.transform.parent = Camera.main.transform;//foto fuori dalla camera, centrata
		_currentNoteGO.transform.localRotation = Quaternion.Euler(new Vector3(90f, 180f, 0f));
		_currentNoteGO.transform.localScale = Vector3.one/20f;
		_currentNoteGO.AddComponent<NoteFadeOutScript>();
		_currentNoteGO.collider.enabled = false;
		
	}
	
	public void hClickOnPaper()
	{
	}
	
	public override void Destroy()
	{
		if(_currentNoteGO!=null){
			GameObject.Destroy(_currentNoteGO);
			_currentNoteGO = null;
		}

		unsetNotes();
		unsetPaper();
		
		base.Destroy();
		
	}
	
	/// <summary>
	/// State1 uses the element ID as a game object name. The cast throws if the current state is of
	/// another type.
	/// </summary>
	public void OnNoteObserve(ActionLogic action)
	{
		((MiniGames.AMCARC10SFI01.AMCARC10_SFI01_BaseState)_stateManager.Current).OnNote(action.parent.parentElement.Def.ID);
	}
	
	public void OnPaperObserve(ActionLogic action)
	{
		((MiniGames.AMCARC10SFI01.AMCARC10_SFI01_BaseState)_stateManager.Current).OnPaper();
	}
	
}

/// <summary>
/// Alpha falls by 0.1 per second from 1, so the note fades out over 10 seconds.
/// </summary>
public class NoteFadeOutScript : MonoBehaviour
{
	private float counter = 1.0f;

	void Start()
	{
		
	}
	
	void Update()
	{
		counter -= 0.1f*Time.deltaTime;
		
		gameObject.renderer.material.SetColor("_TintColor", new Color(1, 1, 1, counter));
	}
}
