/*
 * A variant of the book mini-game in which reaching the last page completes the puzzle. SetUp
 * builds the book without stuck or fixed pages and records whether the book item is in its OFF
 * state. While the item is not OFF, hOnMaxPage marks the find, zooms on an item and reports
 * success. Update then locks the book, eases the camera in and exits after a delay.
 */
using PelveTec.Events;
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine.ViewModes.Default;
using MiniGames.AMCARC02SFI01;



public class AMCARC02_SFI01B : AMCARC02_SFI01 {


	protected Quaternion _targetRotation = Quaternion.Euler(0.939629f, 8.055195f, 356.8951f);
	

	protected bool _found;
	public bool _isOff;
	private float exitDelay;
	private bool exit;

	private static string MINIGAMEBOOK_ENTRYPOINT_ID = "ITEM_AMCARC02_Libro";
    private static string MINIGAMEBOOK_STATE_OFF = "OFF";



    protected override void SetUp()
	{
		
		
		book = BookFlip.Create(Vector3.zero, Vector3.one, "MiniGames/AMCARC02_SFI01/Textures/Bookpages/");
		book.Parent = this;

		book.OnMaxPage += hOnMaxPage;
		book.detailsPrefabsPath = "AMCARC02_SFI01/";
		book.OnClickOnDetail += hOnClickOnDetail;

		
		
		Camera.main.transform.position = new Vector3( Mathf.Cos(Time.time/6f)*2, Mathf.Cos(Time.time*1.2f)*4, -366.5461f );
		Camera.main.transform.LookAt(Vector3.zero);
		Camera.main.fov = 36;
		Camera.main.far = 1000;
		
		
		StateManager.Change(new AMCARC02_SFI01_State0(this));

        AdventureElementLogic minigameBook = (AdventureElementLogic)Adventure.current.logic.GetElementByID(MINIGAMEBOOK_ENTRYPOINT_ID);
     
        // A missing element leaves _isOff false.
        if (minigameBook != null && minigameBook.CurrentStateID == MINIGAMEBOOK_STATE_OFF)
        {
            _isOff = true;
        }
	}


	/// <summary>
	/// Replaces the inherited dialogue completely; nothing happens if the book item was OFF at
	/// setup.
	/// </summary>
	public override void hOnMaxPage()
	{
		if(_isOff ) return;
		
		_found = true;

		((AdventureView_Default)Adventure.current.view).ZoomOnGenericItem("ITEM_CatalizzatorePage", AdventureLogicUtils.Self.currentCharacterElement, "1423", "1423", false);
		
		SuccessWithoutExit();
	}

	public override void Update()
	{
		base.Update();
		if (_found && !_isOff)
		{
			if (book != null)
				book.Locked = true;
			
			// Each frame moves fov a tenth of the remaining gap toward 31, e.g. 36 becomes 35.5,
			// then 35.05.
			Camera.main.fov +=  (31f - Camera.main.fov) / 10f;
			
			Camera.main.transform.localRotation = Quaternion.Slerp(Camera.main.transform.localRotation, _targetRotation, 10f * Time.deltaTime);

			// exitDelay counts seconds since the find; the exit flag makes Exit run only once,
			// after 36 seconds.
			exitDelay += Time.deltaTime;
			if (exitDelay > 36f && !exit)
			{
				Exit();
				exit = true;
			}
		}
    }

    public override void OnNextSolutionStep()
    {
        if (book == null) return;

        OnTurnRight();

    }

}
