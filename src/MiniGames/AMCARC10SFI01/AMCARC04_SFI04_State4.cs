/*
 * Step of the SFI04 puzzle where pressing the first decoration slides two decoration pieces to
 * their goal x positions, reveals the lever, and moves to State5. Initialize creates the PRESS
 * element on DecoroAl01 and stores it on the parent, where State5 reuses it. It also caches both
 * pieces and their goal positions. OnNextSolutionStep simulates a click on that same element.
 */
using PelveTec.AdventureEngine;
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

namespace MiniGames.AMCARC10SFI01
{
    public class AMCARC04_SFI04_State4 : AMCARC04_SFI04_BaseState
    {
        private GameObject _decoroSx1;
        private GameObject _decoroSx2;
        private Vector3 _decoroSx1Goal;
        private Vector3 _decoroSx2Goal;

        public AMCARC04_SFI04_State4(AMCARC04_SFI04 parent_)
            : base(parent_)
        {
        }

        public override void Initialize()
        {
            Debug.Log("AMCARC04_SFI04_State4");
            base.Initialize();

            // Create Active ViewElements
            _parent.AMCARC04_SFI04_decoroSx1 = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("DecoroAl01", "PRESS", _parent.OnBottoneClick);

            _decoroSx1 = GameObject.Find("DecoroAlSx01");
            _decoroSx2 = GameObject.Find("DecoroAlSx02");
            // Goal positions are read once here, and only their x components are used by the slide
            // animations.
            _decoroSx1Goal = GameObject.Find("DecoroAlSx01Goal").transform.position;
            _decoroSx2Goal = GameObject.Find("DecoroAlSx02Goal").transform.position;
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
                _parent.PlaySound("Mecahnism2", "AMCARC04_SFI02");
                _parent.ShowButton(GameObject.Find("LevaDecoro"), true);

                // Each tween animates only x, over 0.8 s with OutCubic easing. It writes the value
                // back on every progress step and keeps the piece's current y and z.
                Easing.easeFloat(_decoroSx1.transform.position.x, _decoroSx1Goal.x, 0.8f, EasingType.OutCubic).setOnEasingProgressFloat((easing, val) => { _decoroSx1.transform.position = new Vector3(val, _decoroSx1.transform.position.y, _decoroSx1.transform.position.z); });
                Easing.easeFloat(_decoroSx2.transform.position.x, _decoroSx2Goal.x, 0.8f, EasingType.OutCubic).setOnEasingProgressFloat((easing, val) => { _decoroSx2.transform.position = new Vector3(val, _decoroSx2.transform.position.y, _decoroSx2.transform.position.z); });

                // The state changes at once, without waiting for the tweens. The view element is
                // not destroyed, so State5 reacts to a second press on the same element.
                _stateManager.Change(new AMCARC04_SFI04_State5(_parent));
            }
        }

        public override void OnNextSolutionStep()
        {
            // Clicks the element created in Initialize, which runs the same branch as a player
            // press.
            MiniGamesUtils.AutomationClickOnViewElementAction(_parent.AMCARC04_SFI04_decoroSx1, 0);
        }
    }
}
