/*
 * Keeps an editable bug description in an on-screen text area while the game is paused, and
 * destroys its own GameObject once the pause flag clears.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class BugReporterScript : MonoBehaviour
{
    string _bugDescription = "Inserisci qui la descrizione del bug da segnalare";
    Rect _rectArea = new Rect(0, 64, Screen.width, 300);
    Rect _rectButton = new Rect(0, 364, Screen.width, 32);

    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
        if (!AdventureMainState_Game.paused)
            GameObject.Destroy(this.gameObject);
    }

    void OnGUI()
    {
        // The text area's returned string is stored back each GUI pass so typed edits persist.
        _bugDescription = GUI.TextArea(_rectArea, _bugDescription);
    }
}
