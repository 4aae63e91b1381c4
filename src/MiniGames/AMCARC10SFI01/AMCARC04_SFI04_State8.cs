/*
 * Step with a single PRESS element on the gold frame. Pressing it plays a rock sound, shows the
 * frame, removes the element and moves to State9. OnNextSolutionStep clicks the same element.
 */
using PelveTec.AdventureEngine;
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

namespace MiniGames.AMCARC10SFI01
{
    public class AMCARC04_SFI04_State8 : AMCARC04_SFI04_BaseState
    {
        public AMCARC04_SFI04_State8(AMCARC04_SFI04 parent_)
            : base(parent_)
        {
        }

        public override void Initialize()
        {
            Debug.Log("AMCARC04_SFI04_State8");
            base.Initialize();

            // Create Active ViewElements
            _parent.AMCARC04_SFI04_corniceOro = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("CorniceOro", "PRESS", _parent.OnBottoneClick);
        }

        public override void Update()
        {
            base.Update();
        }

        public override void OnBottoneClick(ActionLogic action)
        {
            // Conditions

            if (action.parent.parentElement == _parent.AMCARC04_SFI04_corniceOro.logic)
            {
                _parent.PlayRockSound();

                // Passing true to ShowButton makes the frame visible, while earlier states pass
                // false to hide objects.
                _parent.ShowButton(GameObject.Find("CorniceOro"), true);

                // The element is destroyed before the change, so State9 starts with only its own
                // element.
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_corniceOro);
                
                // Change State
                _stateManager.Change(new AMCARC04_SFI04_State9(_parent));
            }
        }

        public override void OnNextSolutionStep()
        {
            MiniGamesUtils.AutomationClickOnViewElementAction(_parent.AMCARC04_SFI04_corniceOro, 0);
        }
    }
}
