/*
 * Runs a sequence puzzle where the buttons of AMCARC04_SFI03_buttonList must be pressed in list
 * order, with iButton counting correct presses and indexing the next expected one. Each correct
 * press reveals that button and eases the two doors further apart. After ten presses the eyes
 * appear, the doors open wide, and the parent's Success runs when the closing line ends. Pressing
 * entry 9 out of turn sets the count back to zero and calls the parent's Reset, while any other
 * wrong press is ignored.
 */
using UnityEngine;
using PelveTec.AdventureEngine;



namespace MiniGames.AMCARC10SFI01
{
    public class AMCARC04_SFI03_State0 : AMCARC04_SFI03_BaseState
    {
        /// <summary>
        /// Door x positions at zero presses. Each press moves the left door down and the right door
        /// up by the offset, so after three presses the targets are 1.515826 - 0.0225 = 1.493326
        /// and 1.344764 + 0.0225 = 1.367264.
        /// </summary>
        float sportelloDxStartPos = 1.344764f;
		float sportelloSxStartPos = 1.515826f;
		float sportelloOffset = 0.0075f;
	    
        private GameObject sportelloSx;
	    private GameObject sportelloDx;
		private GameObject eyes;
		
		private int iButton = 0;
		
        public AMCARC04_SFI03_State0(AMCARC04_SFI03 parent_) : base(parent_)
        {
        }

        public override void Initialize() 
        {
            base.Initialize();
            Debug.Log("AMCARC04_SFI03_State0");
            _parent.SetupButton();
            sportelloDx = GameObject.Find("SportelloD");
            sportelloSx = GameObject.Find("SportelloS");
			eyes = GameObject.Find("Eyes1");
			MuoviSportelli();
        }

        public override void OnBottoneClick(ActionLogic action)
        {
            // Matches only the expected button. When iButton is 9, entry 9 is the expected one and
            // lands here, not in the reset branch.
            if(action.parent.parentElement == _parent.AMCARC04_SFI03_buttonList[iButton].logic)
            {
                _parent.PlayButtonSound();
                _parent.ShowButton(GameObject.Find(action.parent.parentElement.Def.ID), true);
				if(iButton == 0)
				{
					_parent.Talk("1881", "1881");
				}
				
				iButton++;
				MuoviSportelli();
				
            }
            else if(action.parent.parentElement == _parent.AMCARC04_SFI03_buttonList[9].logic)
            {
				// Zeroing the count first makes MuoviSportelli ease the doors back to their start
				// positions.
				iButton = 0;
				MuoviSportelli();
                _parent.Reset();
            }
        }

        public void MuoviSportelli()
        {
            // Each ease starts from the door's current x, so a new press retargets from wherever
            // the last animation left it. The null checks skip updates once a door reference
            // compares equal to null.
            if(iButton < 10)
			{
				Easing.easeFloat(sportelloSx.transform.position.x, sportelloSxStartPos - iButton * sportelloOffset, 0.8f, EasingType.OutCubic)
                    .setOnEasingProgressFloat((easing, val) =>
                    {
                        if(sportelloSx != null)
                        {
                            sportelloSx.transform.position = new Vector3(val, sportelloSx.transform.position.y, sportelloSx.transform.position.z);
                        }
                    });
		
		        Easing.easeFloat(sportelloDx.transform.position.x, sportelloDxStartPos+ iButton * sportelloOffset, 0.8f, EasingType.OutCubic)
	                .setOnEasingProgressFloat((easing, val) => {
						if(sportelloDx != null)
	                    {
							sportelloDx.transform.position = new Vector3(val, sportelloDx.transform.position.y, sportelloDx.transform.position.z);
					}});
			}
			else
			{
				// At ten presses the doors go 30 offsets (0.225) from their starts, reaching
				// 1.290826 on the left and 1.569764 on the right.
				eyes.renderer.enabled = true;
				_parent.PlaySound("Anvil", "AMCARC04_SFI02");
				
				Easing.easeFloat(sportelloSx.transform.position.x, sportelloSxStartPos - 30 * sportelloOffset, 0.8f, EasingType.OutCubic)
                    .setOnEasingProgressFloat((easing, val) =>
                    {
                        if(sportelloSx != null)
                        {
                            sportelloSx.transform.position = new Vector3(val, sportelloSx.transform.position.y, sportelloSx.transform.position.z);
                        }
                    });
		
		        Easing.easeFloat(sportelloDx.transform.position.x, sportelloDxStartPos + 30 * sportelloOffset, 0.8f, EasingType.OutCubic)
	                .setOnEasingProgressFloat((easing, val) => {
						if(sportelloDx != null)
	                    {
							sportelloDx.transform.position = new Vector3(val, sportelloDx.transform.position.y, sportelloDx.transform.position.z);
					}});
					_parent.Talk("1883", "1883", delegate() {
					_parent.Success();
					});
			}
        }

        public override void Update()
        {
            base.Update();
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            // The bound keeps the automated click inside the list; it clicks the button iButton
            // expects next.
            if(iButton < _parent.AMCARC04_SFI03_buttonList.Length)
            {
                MiniGamesUtils.AutomationClickOnViewElementAction(_parent.AMCARC04_SFI03_buttonList[iButton], 0, NextStepIterator);
            }
        }

        public void NextStepIterator()
        {
        }
		
    }
}
