/*
 * Turns off scene fog once the element named by torciaID reaches stateID; this class never turns
 * fog back on.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class SCENEAMVILL05lightManager : MonoBehaviour
{
    public string torciaID;
    public string stateID;

    protected AdventureElementLogic _torciaElement;

    // Use this for initialization  
    void Start()
    {
    }

    // Update is called once per frame  
    void Update()
    {
        if (Adventure.current == null) return;

        // The lookup is retried each frame until it finds the element.
        if (_torciaElement == null)
        {
            _torciaElement = Adventure.current.logic.GetElementByID(torciaID);

        }
        if (_torciaElement == null) return;
        if (_torciaElement.CurrentStateID == stateID && RenderSettings.fog == true)
        {
            RenderSettings.fog = false;

        }
    }
}
