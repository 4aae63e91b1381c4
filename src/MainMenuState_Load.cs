/*
 * Runs the load screen of the main menu. It adds a Back button, a general load entry created with
 * slot -1, and one load button for each of ResourcesManager.SAVESYSTEM_NSLOTS save slots, each
 * slid in sideways by an ease. Disabled slots are kept out of the element list and held in
 * emptybuttonList, so Destroy removes them itself. Back or a vertical swipe returns to the main
 * menu.
 */
using UnityEngine;
using System.Collections.Generic;
using PelveTec;
using PelveTec.States;
using PelveTec.AdventureEngine;

public class MainMenuState_Load : MainMenuState
{
    /// <summary>
    /// Holds disabled slot buttons that were not passed to AddLoadButton; Destroy walks this list
    /// to destroy them.
    /// </summary>
    protected List<MainMenuLoadButton> emptybuttonList = new List<MainMenuLoadButton>();

    public MainMenuState_Load() : base() { }

    
    public override void CreateElements()
    {
        base.CreateElements();
        
        this.AddButton(MainMenuDefaultButton.Create("Back", "[Back]", "LoadBackPlaceHolder", 0.75f, "MainMenuDefaultButton")).OnClick += hClickOnBack;

        // Back gets the initial selection because it is the only element certain to exist when
        // every slot is disabled.
        this._elementManager.Select(elementMananger.GetElement("Back"), false);

        //Create General Button
        MainMenuLoadButton btn1 = MainMenuLoadButton.Create(-1, "LoadListPlaceHolder");
        btn1.gameObject.transform.Translate(0, 0, 1.5f);
        this.AddLoadButton(btn1);

        //Create Savegames
        for (int i = 0; i < ResourcesManager.SAVESYSTEM_NSLOTS; i++)
        {
            MainMenuLoadButton btn = MainMenuLoadButton.Create(i, "LoadListPlaceHolder");
            // Stacks the slots below the general entry, which sits at z 1.5. Slot 0 moves 0.2 on
            // z, slot 1 moves -1.0 and slot 2 moves -2.2.
            btn.gameObject.transform.Translate(0, 0, -(i*1.2f) + 0.2f );
            
            // non aggiungiamo i salvataggi non validi nell'elenco
            if (!btn.disabled)
                this.AddLoadButton(btn);
            else
                emptybuttonList.Add(btn);

            // Eases each slot's local x from 10+5*i down to 0, so slot 0 starts at 10 and slot 2
            // at 20. Disabled buttons slide too. btn is declared inside the loop, so each closure
            // captures its own button.
            Easing.easeFloat(10 + 5*i, 0f, 1.0f, EasingType.InOutCubic).setOnEasingProgressFloat((Easing es, float val) => 
            {
                if(btn != null)
                {
                    Vector3 pos = btn.gameObject.transform.localPosition;
                    pos.x = val;
                    btn.gameObject.transform.localPosition = pos;
                }
            });
        }
    }


    public override void Update()
    {
        base.Update();
    }

    public override void Destroy()
    {
        base.Destroy();

        foreach (var item in emptybuttonList)
        {
            item.Destroy();
        }
        emptybuttonList = null;
    }

    public override void hClickOnBack(IMainMenuActiveElement sender)
    {
        Debug.Log("BACK");
        this._stateManager.Change(new MainMenuState_MainMenu());
    }

    protected override void ManageSwipe(Vector2 delta)
    {
        base.ManageSwipe(delta);

        Vector2 swipeUnit = new Vector2(Screen.width / 3f, Screen.height / 5f);
        if (delta.y > swipeUnit.y)
        {
            hClickOnBack(null);
        }
    }

}
