/*
 * Shows the texture that matches the float variable "nPixels" of the logic element
 * "ITEM_PezzuolaEE". When the value changes, it loads "PezzuolaEE/" + logicID + "_" + value; for
 * example, 3 loads "PezzuolaEE/ITEM_PezzuolaEE_3".
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class ITEMPezzuolaEEScript : MonoBehaviour {
    AdventureElementLogic logicElement;

    public string logicID = "ITEM_PezzuolaEE";
    public string variableName = "nPixels";

    public float currentStep = 0;
    public float lastStep = 0;

    // Use this for initialization
    void Start () {
        GetLogic();
    }
    
    void Update()
    {
        GetLogic();

        if (logicElement == null) return;

        currentStep = logicElement.variables.GetFloat(variableName, 0);

        // lastStep starts at 0, so while the variable is 0 no texture is loaded and the material
        // keeps its current one.
        if(currentStep != lastStep)
        {
            renderer.material.mainTexture = ResourcesManager.Self.LoadGUIInventoryItemZoomTexture("PezzuolaEE/" + logicID + "_"+currentStep);
            lastStep = currentStep;
        }

    
    }

    /// <summary>
    /// Called every frame, so the lookup is retried until the element exists.
    /// </summary>
    private void GetLogic()
    {
        if (logicElement == null)
        {
            logicElement = Adventure.current.logic.GetElementByID(logicID);
        }
    }
}
