/*
 * Step with three pressable buttons, where the gold one advances the puzzle. A gold press hides
 * that button, removes all three elements and moves to State8. Half a second later it reveals the
 * saints band and hides the first button. A press on bottone1 is ignored, and any other press
 * removes the elements and resets the parent.
 */
using PelveTec.AdventureEngine;
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

namespace MiniGames.AMCARC10SFI01
{
    public class AMCARC04_SFI04_State7 : AMCARC04_SFI04_BaseState
    {
        public AMCARC04_SFI04_State7(AMCARC04_SFI04 parent_)
            : base(parent_)
        {
        }

        public override void Initialize()
        {
            Debug.Log("AMCARC04_SFI04_State7");
            base.Initialize();

            // Create Active ViewElements
            _parent.AMCARC04_SFI04_bottone1 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("BottoneO01", "PRESS", _parent.OnBottoneClick);
            _parent.AMCARC04_SFI04_bottone2 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("BottoneO02", "PRESS", _parent.OnBottoneClick);
            _parent.AMCARC04_SFI04_bottoneOro = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("BottoneOro", "PRESS", _parent.OnBottoneClick);
        }

        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Checked in order: gold first, then bottone1. The bottone1 branch is empty, so that press
        /// changes nothing and all elements stay. Anything else that reaches this handler takes the
        /// reset path.
        /// </summary>
        public override void OnBottoneClick(ActionLogic action)
        {
            // Conditions

            if (action.parent.parentElement == _parent.AMCARC04_SFI04_bottoneOro.logic)
            {
                _parent.PlayRockSound();

                _parent.ShowButton(GameObject.Find("BottoneOro"), false);

                new AutomationTimer(0.5f).SetOnEnd(() => { ActivateButtons(); });

                // All three elements are removed on success, so none of these buttons can be
                // pressed in later states.
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone1);
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone2);
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottoneOro);

                // Change State
                _stateManager.Change(new AMCARC04_SFI04_State8(_parent));
            }

            else if (action.parent.parentElement == _parent.AMCARC04_SFI04_bottone1.logic)
            {
            }
            else
            {
                // The elements are removed before Reset is called on the parent, so none of this
                // state's elements remain.
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone1);
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottone2);
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_bottoneOro);
                _parent.Reset();
            }
        }

        public void ActivateButtons()
        {
            _parent.PlayRockSound();

            _parent.ShowButton(GameObject.Find("FasciaSant"), true);
            _parent.ShowButton(GameObject.Find("BottoneO01"), false);
        }

        public override void OnNextSolutionStep()
        {
            // Always presses the gold button, since it is the only branch that advances.
            MiniGamesUtils.AutomationClickOnViewElementAction(_parent.AMCARC04_SFI04_bottoneOro, 0);
        }
    }
}
