/*
 * Applies ambientColor to the scene's ambient light at Start. Once the element named by braciereID
 * is in stateID, it brightens that color toward white on every frame.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class SCENEAMCARC07lightManager : MonoBehaviour
{
    public string braciereID;
    public string stateID;
    protected AdventureElementLogic _braciereElement;

    public Color ambientColor;

   
    void Start()
    {
        SetAmbientColor();
    }

    void Update()
    {
        if (Adventure.current == null) return;

        if(_braciereElement == null)
        {
            _braciereElement = Adventure.current.logic.GetElementByID(braciereID);

        }
        if (_braciereElement == null) return;
        if (_braciereElement.CurrentStateID == stateID)
        {
            
            // The field itself is lerped with t = 10 * deltaTime, so progress carries over between
            // frames and the light approaches white quickly.
            ambientColor = Color.Lerp(ambientColor, Color.white, 10 * Time.deltaTime);
            SetAmbientColor();
        } 
	}

    protected void SetAmbientColor()
    {
        RenderSettings.ambientLight = ambientColor;
    }
}
