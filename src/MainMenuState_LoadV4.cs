/*
 * Builds the load-game menu. It adds a Back button, which starts selected, then a header load
 * button with index -1, then one button per save slot in ResourcesManager.SAVESYSTEM_NSLOTS. The
 * slots are laid out in one or two columns and each slides in horizontally. Enabled slots are
 * registered through AddLoadButton, while disabled ones are kept in emptybuttonList and destroyed
 * by Destroy after the base cleanup. Back, or a large downward swipe, returns to the main menu.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine;
using PelveTec.States;





//######################################################################################################

public class MainMenuState_LoadV4:MainMenuState
{
    
    /// <summary>
    /// Disabled slot buttons are not registered through AddLoadButton, so this list keeps them for
    /// Destroy to remove.
    /// </summary>
    protected		List<MainMenuLoadButton>		emptybuttonList	= new List<MainMenuLoadButton>();
	
	public			override	void				CreateElements	(									)
	{
		base.CreateElements();
			
		AddButton( MainMenuDefaultButton.Create("Back"		, "["+"Back"			+"]", "LoadBackPlaceHolder"	,0.75f, "MainMenuDefaultButton" )		).OnClick += hClickOnBack;
	
		_elementManager.Select( elementMananger.GetElement("Back") , false );


        // Index -1 creates the header button, which is pushed 1.5 along z.
        MainMenuLoadButton btn = MainMenuLoadButton.Create(-1, "LoadListPlaceHolder");
		btn.gameObject.transform.Translate(0,0,1.5f);
		AddLoadButton(btn);

        if (Is2ColsMode && ResourcesManager.SAVESYSTEM_NSLOTS < 12)
        {
            btn.gameObject.transform.localScale *= 1.5f;
            btn.transform.FindChild("MainText").transform.localScale *= 1.25f;
        }


        // col is the row within the current column, and dummyCol is the column's x position.
        int col = 0;
		int dummyCol = 0;
		
		float rowOffset = 1.2f;
		float firstRowOffset = 0.2f;


           


        // Small layouts space rows 2 apart, start at -2 and shift x by -8; more than 12 slots
        // shift x by another -8.
        if (GUIGadget.IsSmall())
        {
            rowOffset = 2;
            firstRowOffset = -2;

            dummyCol -= 8;

        }
        if (ResourcesManager.SAVESYSTEM_NSLOTS > 12)
        {
            dummyCol -= 8;
        }

        for (int index = 0; index < ResourcesManager.SAVESYSTEM_NSLOTS; index++)
		{
            MainMenuLoadButton button = MainMenuLoadButton.Create(index, "LoadListPlaceHolder");

            if (Is2ColsMode)
			{
				// At half the slot count, the row resets and x moves to 7; with 16 slots, slots 8
				// to 15 form the right column.
				if(col >= ResourcesManager.SAVESYSTEM_NSLOTS/2)
				{
					col = 0;
					dummyCol = 7;
				}

                if (ResourcesManager.SAVESYSTEM_NSLOTS < 12)
                {
                    button.gameObject.transform.localScale *= 1.5f;
                }
                button.transform.FindChild("MainText").transform.localScale *= 1.25f;

			}
			
			// Depth is -(col*rowOffset)+firstRowOffset; with default spacing, the fourth row (col
			// 3) lands at -3.4.
			button.gameObject.transform.Translate( dummyCol , 0, -((col)*rowOffset) + firstRowOffset);

			if(!button.disabled) AddLoadButton(button);
            else emptybuttonList.Add(button);

			// Each slot eases its x from 10+5*index to its column in the same time, so slot 3
			// starts at 25 and moves faster than slot 0.
			Easing.easeFloat( 10 + (5*index) , dummyCol, 1f, EasingType.InOutCubic).setOnEasingProgressFloat((Easing es, float val) =>
				{
					if( button != null)
					{
						Vector3 pos	=	button.gameObject.transform.localPosition;
						pos.x = val;
						button.gameObject.transform.localPosition = pos;
					}
				});

			col++;
		}
		
		

	}

	

	
	public			override	void				Update			(							)
	{
		base.Update();

	}

    public override void Destroy()
    {
        base.Destroy();

        foreach (MainMenuLoadButton btn in emptybuttonList)
        {
            btn.Destroy();
        }
        // The list is dropped once its buttons have been destroyed.
        emptybuttonList = null;
    }

    public bool Is2ColsMode
    {
        get
        {
            // Two columns are used on small layouts or when there are more than 12 slots.
            return GUIGadget.IsSmall() || ResourcesManager.SAVESYSTEM_NSLOTS > 12;
        }
    }

    //======================================================================================================
    //======================================================================================================
    //======================================================================================================

    public override void hClickOnBack(IMainMenuActiveElement sender)
	{							
		Debug.Log("BACK"							);
		_stateManager.Change( new MainMenuState_MainMenuV4() );
	}
	
    protected 		override	void				ManageSwipe(Vector2 delta					)
    {
        base.ManageSwipe(delta);

        // Only a positive vertical delta larger than a fifth of the screen height triggers Back.
        Vector2 swipe = new Vector2(Screen.width / 3f, Screen.height / 5f);

        if (delta.y > swipe.y)
        {
            hClickOnBack(null);
        }
    }

	//======================================================================================================

}
