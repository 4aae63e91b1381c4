/*
 * Sets the main camera's orthographic size to 4 and makes BTSFI02_01 an active view element whose
 * USE action only logs; Update and Destroy defer to the base.
 */
using PelveTec.AdventureEngine;
using UnityEngine;

public class TEMP__ButtonsRoomState : StateScriptableObjectState
{
    public override void Initialize()
    {
        base.Initialize();
        Camera.main.orthographicSize = 4.0f;

        MiniGamesUtils.CreateNewActiveViewElementOnGameObject("BTSFI02_01",
            "USE",
            delegate (ActionLogic action) {
               
                Debug.Log("AAAAA");
            }
            );
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Destroy()
    {
        base.Destroy();
    }
}
