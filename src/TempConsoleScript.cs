/*
 * Hidden debug console that persists across scene loads. Holding four or more touches reveals it
 * together with the FPS text. A bottom button then toggles a panel that pauses the default view
 * and runs semicolon-separated script commands after alias expansion. The panel also shows the
 * full-version flag and the script, event, element and view-state counters. A second button or the
 * R key pushes the game cooldown counter past COOLDOWNMAX. A typed element ID is looked up in the
 * logic and drawn by ConsoleElementView.
 */
using UnityEngine;
using PelveTec.Events;
using PelveTec.XMLScript;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.AdventureEngine;

public class TempConsoleScript : MonoBehaviour
{
    /// <summary>
    /// Toggled by the centre button; while true the panel is drawn and the view is forced into the
    /// pause state on each GUI pass.
    /// </summary>
    public bool visible = false;
    /// <summary>
    /// Gates all console drawing; only the touch check in Update sets it, and nothing in this class
    /// clears it.
    /// </summary>
    public bool show = false;

    public string text = string.Empty;
    protected string _elementID = string.Empty;
    /// <summary>
    /// Seconds that four or more touches have been held down; it starts again when they lift.
    /// </summary>
    public float _mobileShowTime;
    // Use this for initialization
    void Start ()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
        if (Input.touches.Length >= 4)
            _mobileShowTime += Time.deltaTime;
        else
            _mobileShowTime = 0;

        if(_mobileShowTime > 3)
        {
            show = true;
            GameObject.Find("ZZ__FPSText").guiText.enabled = true;
        }

       
    }

	void OnGUI()
	{
        if (!show)
            return;
           

        if (GUI.Button(new Rect(Screen.width / 2 - 16, Screen.height - 32, 32, 32), string.Empty))
        {
            visible = !visible;

            if(visible)
                Open();
            else
                Close();
        }

        if (GUI.Button(new Rect(Screen.width / 2 - 64, Screen.height - 32, 32, 32), string.Empty) || Input.GetKeyDown(KeyCode.R))
            AdventureMainState_Game.SetCoolDownCounter(AdventureMainState_Game.COOLDOWNMAX + 1);



        if (visible)
        {
            text = GUI.TextArea(new Rect(0, Screen.height - 164, Screen.width - 500, 100), text);

            if (GUI.Button(new Rect(0, Screen.height - 64, Screen.width - 500, 32), "run"))
            {
                // Each ';' segment runs as its own command and blank segments are skipped; the
                // untrimmed segment is passed on, so "a; ;b" runs "a" and " b".
                string[] sentences = text.Split(';');
                foreach (string sentence in sentences)
                {
                    Debug.Log("-->" + sentence + "<--");
                    if (sentence.Trim() == string.Empty)
                        continue;

                    string str = sentence;
                    ScriptManager.current.ApplyAliases( ref str);
                    ScriptManager.ExecuteCommand(str);
                }

                
                
            }

            GUI.Label(new Rect(5, 40, 300, 40), "Full (Demo):" + AdventureInAppPurchase.FullVersionPuchased+"  ( " + AdventureConfig.Self.IsDemoVersion()+ ")");
            GUI.Label(new Rect(5, 70, 300, 40), "Running Scripts Count: " + ScriptManager.current.GetScriptsCount());

            IEventManager evManager = ApplicationManager.current.Services.Get<IEventManager>() as IEventManager;
            GUI.Label(new Rect(5, 100, 300, 40), evManager.GetEventsCount() + string.Empty);

            GUI.Label(new Rect(5, 130, 300, 40), "Logic Elements Count: " + Adventure.current.logic.elementsByID.Count);
            GUI.Label(new Rect(5, 160, 300, 40), "View Elements Count: " + Adventure.current.view.elementsByID.Count);

            GUI.Label(new Rect(5, 190, 300, 40), "View State: " + (Adventure.current.view as AdventureView_Default).StateManager.Current.GetType().Name);

            GUI.Label(new Rect(5, 210, 300, 40), "Internet Reachability:" + Application.internetReachability);


            _elementID = GUI.TextArea(new Rect(Screen.width - 500, 0, 500, 64), _elementID);
            AdventureElementLogic element = Adventure.current.logic.GetElementByID(_elementID);
            if(element != null)
                ConsoleElementView.DrawElement(element);

            // Re-applied on every GUI pass, so a command that changes the view state is pulled
            // back to pause while the panel stays open.
            if (!((Adventure.current.view as AdventureView_Default).StateManager.Current is AdventureView_Default_State_Pause))
            {
                (Adventure.current.view as AdventureView_Default).StateManager.Change<AdventureView_Default_State_Pause>();
            }
        }
	}

    void Open()
    {
        Debug.Log("OPEN CONSOLE");
        if (Adventure.current.view == null)
            return;


        (Adventure.current.view as AdventureView_Default).StateManager.Change<AdventureView_Default_State_Pause>();

    }

    void Close()
    {
        Debug.Log("CLOSE CONSOLE");

        if (Adventure.current.view == null)
            return;

        ((AdventureView_Default_State)(Adventure.current.view as AdventureView_Default).StateManager.Current).CommonBackToMainState();
    }
}
