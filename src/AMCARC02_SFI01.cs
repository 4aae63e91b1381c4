/*
 * Runs the page-turning book mini-game scene. SetUp builds a BookFlip, wires its max-page and
 * detail-click events, places the main camera and enters the first scene state. Each frame, Update
 * pauses or resumes the book from pointer and view state, then keeps clickable handlers in step
 * with the book. Page-turn handlers are kept present, and an extra pull handler exists only on
 * stuck pages while no flip runs. Those handlers reach OnTurnLeft, OnTurnRight and OnUnStuck,
 * which leave the paused state first so the turn is accepted. Clicking a page detail plays
 * narration looked up in a table, and one detail may write a scene event.
 */
using PelveTec.Events;
using System;
using System.Linq;
using UnityEngine;
using PelveTec.AdventureEngine;
using System.Collections.Generic;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine.ViewModes.Default;
using MiniGames.AMCARC02SFI01;



public class AMCARC02_SFI01 : InteractiveBackGround {
	/// <summary>
	/// Created in SetUp; Update only logs and returns while it is null, and Destroy sets it back to
	/// null.
	/// </summary>
	public BookFlip book;

	
	#region IMAGE and VOICE DICTIONARY
	
	/// <summary>
	/// Maps a clicked detail ID to one value that hOnClickOnDetail uses both as the voice ID and as
	/// the suffix of the text key. Several details share a value, and a detail absent from the
	/// table plays nothing.
	/// </summary>
	protected Dictionary<string, string> hardCodedDetailsTextID = new Dictionary<string, string> {
	{"PageDetail_texture1a_1","1449"},
	{"PageDetail_texture1a_0","1450"},
	{"PageDetail_texture1b_0","1451"},
	{"PageDetail_texture2a_0","1452"},
	
	{"PageDetail_texture3b_0","1454"},
	{"PageDetail_texture4b_0","1455"},
	
	{"PageDetail_texture5b_0","1458"},
	{"PageDetail_texture6b_0","1456"},
	{"PageDetail_texture6b_1","1456"},
	{"PageDetail_texture7a_0","1457"},
	{"PageDetail_texture7b_0","1458"},

	{"PageDetail_texture8a_0","1459"},
	{"PageDetail_texture9b_0","1460"},
	{"PageDetail_texture9b_1","1461"},
	{"PageDetail_texture10a_0","1462"},
	{"PageDetail_texture11a_0","1463"}		

		
	};
	#endregion


	/// <summary>
	/// Created lazily by CreatePagesHandlers and released by DestroyPagesHandlers; null means the
	/// handler is not present.
	/// </summary>
	protected IAdventureElementView _turnPageLeftHandler;
	protected IAdventureElementView _turnPageRightHandler;
	/// <summary>
	/// Exists only while the current page is stuck and no flip runs; Create and
	/// DestroyUnStuckHandler keep null meaning absent.
	/// </summary>
	protected IAdventureElementView _unstuckHandler;

	
	public IAdventureElementView unstuckActor
	{
		get{ return _unstuckHandler; }
	}
	
    public  override void Initialize()
    {
        base.Initialize();
        SetUp();
    }

    

	protected virtual void SetUp()
	{


		// AMCARC02_SFI01B overrides this method entirely, so changes here do not reach it.
		book = BookFlip.Create(Vector3.zero, Vector3.one, "MiniGames/AMCARC02_SFI01/Textures/Bookpages/");
		book.Parent = this;

		// Pages 2 and 8 are stuck: while CurrentPage is one of them, Update shows the pull handler
		// that calls OnUnStuck.
		book.StuckedIndexList.Add(2);
		book.StuckedIndexList.Add(8);
        book.OnMaxPage += hOnMaxPage;
		book.detailsPrefabsPath = "AMCARC02_SFI01/";
		book.OnClickOnDetail += hOnClickOnDetail;
		book.SetFixedPage(1, 1);
		book.SetFixedPage(-1, 0);

		// The position depends on Time.time at setup: x stays within -2..2 and y within -4..4 at a
		// fixed depth, looking at the book at the origin.
		Camera.main.transform.position = new Vector3( Mathf.Cos(Time.time/6f)*2, Mathf.Cos(Time.time*1.2f)*4, -366.5461f );
		Camera.main.transform.LookAt(Vector3.zero);
		Camera.main.fov = 36;
		Camera.main.far = 1000;


		StateManager.Change(new AMCARC02_SFI01_State0(this));

        
	}



	public override void Update()
	{
		base.Update();
        if (book == null)
        {
            Debug.Log("Book is null");
            return;
        }

		book.Update();
		
		
		GameObject over = Adventure.current.ui.inputManager.GetOver();
		
		// && binds before ||, so the book pauses when the pointer is over an adventure element or
		// the view is in actions navigation. It resumes only when neither holds. Only Default goes
		// to Paused and only Paused goes back to Default, so other book states are left alone.
		if (over != null && over.GetComponent<AdventureElementViewBehaviour>() != null || 
		    ((AdventureView_Default)Adventure.current.view).StateManager.Current is AdventureView_Default_State_ActionsNavigation)
		{
            if (book.StateManager.Current is BookState_Default)
			{
				book.StateManager.Change(new BookState_Paused(book));
			}
		}
        else if (book.StateManager.Current is BookState_Paused)
        {
			book.StateManager.Change(new BookState_Default(book));
        }
		
		// During a flip the stuck-page handler is removed; otherwise it follows whether the
		// current page is stuck. The create methods return early when a handler already exists, so
		// calling them every frame still yields one handler each.
		if (book.StateManager.Current is BookState_PageFlipping)
		{
			DestroyUnStuckHandler();
		}
		else
		{
			
            if (book.StuckedIndexList.Contains(book.CurrentPage))
            {
                CreateUnStuckHandler();
            }
            else
            {
                DestroyUnStuckHandler();
            }

			
					
			// Page-turn handlers are never removed here, not even during flips; only Destroy
			// releases them.
			CreatePagesHandlers();
			
		}
	}
	
	/// <summary>
	/// Handlers go first, then the event unsubscription and the book; the scene object named "Book"
	/// is also found and destroyed before base cleanup.
	/// </summary>
	public override void Destroy()
	{
        Debug.Log("DESTROY BOOK");
		DestroyPagesHandlers();
		DestroyUnStuckHandler();

        if (book != null) book.OnMaxPage -= hOnMaxPage; 
        if (book != null) book.Destroy();
		book = null;
        GameObject.Destroy(GameObject.Find("Book"));
		base.Destroy();
	}
	

    public override void hStopTalk()
    {
        (StateManager.Current as AMCARC02_SFI01_BaseState).hStopTalk();
    }

	

    public void CreateUnStuckHandler()
	{
		// The early return keeps the per-frame calls from Update to at most one handler; the new
		// handler is moved to the book's StuckHandler position.
		if (_unstuckHandler != null) return;

        _unstuckHandler = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Stucked_Pages", "PULL", hActionUnStuck);
        (_unstuckHandler as AdventureElementViewBehaviour).gameObject.transform.position = book.StuckHandler;
	}
	
	public void DestroyUnStuckHandler()
	{
		if (_unstuckHandler == null) return;
		
		MiniGamesUtils.DestroyActiveViewElementOnGameObject(_unstuckHandler, true );
		_unstuckHandler = null;
		
	}
	
	public void CreatePagesHandlers()
	{
	
		if (_turnPageLeftHandler == null)
		{
            _turnPageLeftHandler = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Pages_Right", "PULL", hActionTurnLeft);
		}

        if (_turnPageRightHandler == null)
		{
            _turnPageRightHandler = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Pages_Left", "PULL", hActionTurnRight);
		}
	}

	public void DestroyPagesHandlers()
	{

        if (_turnPageLeftHandler != null)
		{
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_turnPageLeftHandler, true);
            _turnPageLeftHandler = null;
        }
        if (_turnPageRightHandler != null)
        {
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_turnPageRightHandler, true);
            _turnPageRightHandler = null;
        }
	}
	
    
    /// <summary>
    /// Bound to the "Pages_Right" element in CreatePagesHandlers; it calls OnTurnRight.
    /// </summary>
    public void hActionTurnLeft(ActionLogic action)
    {
        OnTurnRight();
    }
    /// <summary>
    /// Bound to the "Pages_Left" element in CreatePagesHandlers; it calls OnTurnLeft.
    /// </summary>
    public void hActionTurnRight(ActionLogic action)
    {
        OnTurnLeft();
    }

    public void hActionUnStuck(ActionLogic action)
	{
		OnUnStuck();
	}
	
	/// <summary>
	/// Ignored while the book is locked. In any state the book is put back to Default and turned
	/// right with a first argument of true, where OnTurnRight passes false.
	/// </summary>
	public void OnUnStuck()
	{
		if (book.Locked ) return;

		if (book.StateManager.Current is BookState_Paused)
		{
			book.StateManager.Change(new BookState_Default(book));
			(book.StateManager.Current as BookState).TurnRight(true, true);
		}
		else
		{
			book.StateManager.Change(new BookState_Default(book));
			(book.StateManager.Current as BookState).TurnRight(true, true);
		}
	}

    /// <summary>
    /// A paused book is switched to Default before turning; in any other state the turn call goes
    /// to the current state as it is.
    /// </summary>
    public void OnTurnRight()
    {
        if (book.Locked) return;

        if (book.StateManager.Current is BookState_Paused)
        {
            book.StateManager.Change(new BookState_Default(book));
            (book.StateManager.Current as BookState).TurnRight(false, true);
        }
        else
        {
            (book.StateManager.Current as BookState).TurnRight(false, true);
        }
    }

    public void OnTurnLeft()
    {
        if (book.Locked) return;


        if (book.StateManager.Current is BookState_Paused)
        {
            book.StateManager.Change(new BookState_Default(book));
            (book.StateManager.Current as BookState).TurnLeft(false, true);
        }
        else
        {
            (book.StateManager.Current as BookState).TurnLeft(false, true);
        }
    }

    /// <summary>
    /// Raised by the book when it reaches its last page; AMCARC02_SFI01B replaces this dialogue.
    /// </summary>
    public virtual void hOnMaxPage()
    {
        Talk("790", "AMCARC02_SFI01_diag01", null);
    }

    /// <summary>
    /// For example, "PageDetail_texture7a_0" gives Talk("1457", "narrative_info_1457", null). Every
    /// click is logged, whether or not it is found in the table.
    /// </summary>
    public virtual void hOnClickOnDetail(string detailID)
    {
        if (hardCodedDetailsTextID.ContainsKey(detailID))
        {
            var voiceID = hardCodedDetailsTextID[detailID];
            Talk(voiceID, "narrative_info_" + voiceID, null);
        }

        Debug.Log("--->"+detailID);
		
		
		
		// This detail has no table entry, so it plays no narration and only reaches the easter egg
		// dispatch.
		if (detailID == "PageDetail_texture4a_0")
		{
			DispatchEasterEggSuccess();
		}
	}

    public void DispatchEasterEggSuccess()
    {
		// Does nothing once SCENE_AMCARC13 has the EASTEREGG80 child; otherwise it plays the sound
		// at the camera and writes the event against the current scene.
		if(Adventure.current.logic.GetElementByID("SCENE_AMCARC13").HasChild("EASTEREGG80")) return;
		
		AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/MI"),Camera.main.transform.position,ResourcesManager.Self.sfxVolume);
		
		var eventManager = (ApplicationManager.current.Services.Get<IEventManager>() as IEventManager);
		eventManager.WriteEvent(AdventureLogicUtils.Self.currentSceneElement, "EASTEREGGDETAIL");
    }


}
