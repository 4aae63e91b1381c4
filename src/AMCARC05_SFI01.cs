/*
 * Sets up a scene with three observable zoom targets, each of which plays a dialogue line when
 * observed. Initialize creates the three view elements and keeps the first in _baphometIO so
 * State0's solution step can click it. It then enters State0 and plays an opening line.
 */
using PelveTec.AdventureEngine;
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

using MiniGames.AMCARC10SFI01;
using UnityEngine;

public class AMCARC05_SFI01 : InteractiveBackGround
{
    public IAdventureElementView _baphometIO;

    public AMCARC05_SFI01()
    {
    }

    public override void Initialize()
    {
        base.Initialize();

        _baphometIO = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("ITEM_Guardia_BaphometZoom", "OBSERVE", OnBaphometObserve);
        MiniGamesUtils.CreateNewActiveViewElementOnGameObject("ITEM_Guardia_EyeZoom", "OBSERVE", OnEyeObserve);
        MiniGamesUtils.CreateNewActiveViewElementOnGameObject("ITEM_Guardia_BodyZoom", "OBSERVE", OnBodyObserve);

        _stateManager.Change(new AMCARC05_SFI01_State0(this));

        Talk("1302", "1302");
    }

    public void OnBaphometObserve(ActionLogic action)
    {
        // Success is handed to Talk as its callback rather than called directly, so this is the
        // only observe action that can complete the scene.
        Talk("877", "877", Success);
    }

    public void OnEyeObserve(ActionLogic action)
    {
        Talk("875", "875");
    }

    public void OnBodyObserve(ActionLogic action)
    {
        Talk("876", "876");
    }
}
