/*
 * Step where pressing the double band slides it vertically to its goal y, reveals the wooden
 * structure, and moves to State10. State10 then enables the structure's collider and makes it
 * draggable. Initialize first disables that collider so the structure cannot be pressed early. It
 * then creates the band element and caches the band and its goal.
 */
using PelveTec.AdventureEngine;
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

namespace MiniGames.AMCARC10SFI01
{
    public class AMCARC04_SFI04_State9 : AMCARC04_SFI04_BaseState
    {
        private GameObject _doppiaFascia;
        private GameObject _doppiaFasciaGoal;

        public AMCARC04_SFI04_State9(AMCARC04_SFI04 parent_)
            : base(parent_)
        {
        }

        public override void Initialize()
        {
            Debug.Log("AMCARC04_SFI04_State9");
            base.Initialize();

            GameObject.Find("StrutturaL").collider.enabled = false;

            // Create Active ViewElements
            _parent.AMCARC04_SFI04_doppiaFasciaSanti = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("DoppiaFasc", "PRESS", _parent.OnBottoneClick);

            _doppiaFascia = GameObject.Find("DoppiaFasc");
            _doppiaFasciaGoal = GameObject.Find("DoppiaFascGoal");
        }

        public override void Update()
        {
            base.Update();
        }

        public override void OnBottoneClick(ActionLogic action)
        {
            // Conditions

            if (action.parent.parentElement == _parent.AMCARC04_SFI04_doppiaFasciaSanti.logic)
            {
                _parent.PlayRockSound();

                // Only y is tweened, over 0.8 s with OutCubic. The band's x and z are read again
                // on every step.
                Easing.easeFloat(_doppiaFascia.transform.position.y, _doppiaFasciaGoal.transform.position.y, 0.8f, EasingType.OutCubic).setOnEasingProgressFloat((easing, val) => { 
                    _doppiaFascia.transform.position = new Vector3(_doppiaFascia.transform.position.x, val, _doppiaFascia.transform.position.z); 
                });

                // The structure becomes visible here but has no collider until State10's
                // Initialize enables it.
                _parent.ShowButton(GameObject.Find("StrutturaL"), true);

                MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_doppiaFasciaSanti);

                // Change State
                _stateManager.Change(new AMCARC04_SFI04_State10(_parent));
            }
        }

        public override void OnNextSolutionStep()
        {
            MiniGamesUtils.AutomationClickOnViewElementAction(_parent.AMCARC04_SFI04_doppiaFasciaSanti, 0);
        }
    }
}
