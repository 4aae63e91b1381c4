/*
 * Prints LogicTester.current.logic as a full-screen white 10-point label after two blank lines,
 * and draws nothing until LogicTester has created its adventure.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

public class _LogicDebugScript : MonoBehaviour
{
    GUIStyle style = new GUIStyle();

    // Use this for initialization
    void Start()
    {
        style.fontSize = 10;
        _rect = new Rect(0, 0, Screen.width, Screen.height);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Sized once at Start from the screen, so a later resize leaves it unchanged.
    /// </summary>
    Rect _rect;

    void OnGUI()
    {
        if (LogicTester.current == null)
            return;

        string str = string.Empty;

        str += "\n\n";

        if (LogicTester.current.logic != null)
            str += LogicTester.current.logic;
        GUI.color = Color.white;
        GUI.Label(_rect, str, style);
    }
}
