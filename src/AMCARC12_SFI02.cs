/*
 * Runs an interactive-background minigame whose behaviour lives in state objects. Initialize finds
 * "Luce" and stores its starting x, then switches the state manager to AMCARC12_SFI02_State0. It
 * also registers an OBSERVE action on "GhiandaDoppia", which is passed on to whichever state is
 * current.
 */
using System.Collections.Generic;
using PelveTec.AdventureEngine;
using UnityEngine;

public class AMCARC12_SFI02 : InteractiveBackGround
{
    private UnityEngine.Random _rand;
    private GameObject _light;
    private float _ligtStartPos;

    public override void Initialize()
    {
        base.Initialize();
        _light = GameObject.Find("Luce");
        _ligtStartPos = _light.transform.position.x;

        _stateManager.Change(new MiniGames.AMCARC10SFI01.AMCARC12_SFI02_State0(this));

        MiniGamesUtils.CreateNewActiveViewElementOnGameObject("GhiandaDoppia", "GhiandaDoppia", new Dictionary<string, ActionLogic.ActionEvent> { { "OBSERVE", OnGhianda_Observe } });
    }
    public void ChangeLightPos()
    {
        // Eases x over 2 seconds to a random point 0 to 1.2 to the right of the stored start. On
        // completion it calls itself again, so once started the light keeps drifting.
        Easing.easeFloat(_light.transform.position.x, _ligtStartPos + Random.Range(0f, 1.2f), 2.0f, EasingType.OutBackQuartic).setOnEasingProgressFloat((Easing es, float val) =>
        {
            _light.transform.position = new Vector3(val, _light.transform.position.y, _light.transform.position.z);
        }).setOnEasingComplete(() =>
        {
            ChangeLightPos();
        });
    }
    public override void Update()
    {
        base.Update();
    }

    public void OnGhianda_Observe(ActionLogic action)
    {
        ((MiniGames.AMCARC10SFI01.AMCARC12_SFI02_BaseState)_stateManager.Current).OnGhianda_Observe(action);
    }
}
