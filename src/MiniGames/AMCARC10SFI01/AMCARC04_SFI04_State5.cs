/*
 * Handles the second press on the decoration element that State4 created. The press slides the
 * lever to its goal x, shows the first sphere hole half a second later, removes the element, and
 * moves to State6. OnNextSolutionStep clicks that element to follow the same path.
 */
using PelveTec.AdventureEngine;
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

namespace MiniGames.AMCARC10SFI01
{
    public class AMCARC04_SFI04_State5 : AMCARC04_SFI04_BaseState
    {
        private GameObject _leva;
        private Vector3 _levaGoal;

        public AMCARC04_SFI04_State5(AMCARC04_SFI04 parent_)
            : base(parent_)
        {
        }

        public override void Initialize()
        {
            Debug.Log("AMCARC04_SFI04_State5");
            base.Initialize();

            _leva = GameObject.Find("LevaDecoro");
            // Only the x of this goal position is used, by the lever tween.
            _levaGoal = GameObject.Find("LevaDecoroGoal").transform.position;
        }

        public override void Update()
        {
            base.Update();
        }

        public override void OnBottoneClick(ActionLogic action)
        {
            // Conditions

            if (action.parent.parentElement == _parent.AMCARC04_SFI04_decoroSx1.logic)
            {
                _parent.PlaySound("Mechanism1", "AMCARC04_SFI02");
                Easing.easeFloat(_leva.transform.position.x, _levaGoal.x, 0.8f, EasingType.OutCubic).setOnEasingProgressFloat((easing, val) => { _leva.transform.position = new Vector3(val, _leva.transform.position.y, _leva.transform.position.z); });

                // ActivateButtons runs 0.5 s later, after the switch to State6 below, so it relies
                // only on the parent and a scene lookup.
                new AutomationTimer(0.5f).SetOnEnd(() => { ActivateButtons(); });

                // The element is destroyed here rather than in State4 because both states share
                // it. After this, no later state can press it.
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_decoroSx1);

                // Change State
                _stateManager.Change(new AMCARC04_SFI04_State6(_parent));
            }
        }

        public void ActivateButtons()
        {
            _parent.ShowButton(GameObject.Find("BucoSfera1"), true);
        }

        public override void OnNextSolutionStep()
        {
            MiniGamesUtils.AutomationClickOnViewElementAction(_parent.AMCARC04_SFI04_decoroSx1, 0);
        }
    }
}
