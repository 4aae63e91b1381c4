/*
 * Fills the second material of an easter-egg item with its inventory zoom texture. Over successive
 * frames it first finds the view behaviour, then its logic element, one step per frame. Once both
 * are found, and while material 1 has no texture, it loads the texture named by the element ID and
 * sets the tint to white.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class ITEMEASTEREGGScript : MonoBehaviour
{
    AdventureElementViewBehaviour aevb;
    AdventureElementLogic logic;

    void Start()
    {
    }

    void Update()
    {
        if (aevb == null)
        {
            aevb = gameObject.GetComponent<AdventureElementViewBehaviour>();
            return;
        }

        // The logic element only gates the texture step; it is not read afterwards.
        if (logic == null)
        {
            logic = Adventure.current.logic.GetElementByID(aevb.logicElementID);
            return;
        }

        if (renderer.materials[1].mainTexture == null)
        {
            renderer.materials[1].mainTexture = ResourcesManager.Self.LoadGUIInventoryItemZoomTexture(aevb.logicElementID);
            renderer.materials[1].color = Color.white;
        }
    }
}
