/*
 * Step where the sphere on the pinnacle is used. A USE on it swaps the visible sphere for the
 * inserted one and moves to State7. Half a second later it plays a second rock sound and reveals
 * the gold button and two other buttons, which State7 turns into pressable elements. Initialize
 * creates the sphere element and disables the pinnacle's collider.
 */
using PelveTec.AdventureEngine;
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

namespace MiniGames.AMCARC10SFI01
{
    public class AMCARC04_SFI04_State6 : AMCARC04_SFI04_BaseState
    {
        public AMCARC04_SFI04_State6(AMCARC04_SFI04 parent_)
            : base(parent_)
        {
        }

        public override void Initialize()
        {
            Debug.Log("AMCARC04_SFI04_State6");
            base.Initialize();

            // Create Active ViewElements
            _parent.AMCARC04_SFI04_sferaPinnacolo = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("SferaPinna", "USE", _parent.OnBottoneClick);

            // With this collider off, the pinnacle cannot take the clicks meant for the sphere.
            GameObject.Find("Pinnacolo1").collider.enabled = false;
        }

        public override void Update()
        {
            base.Update();
        }

        public override void OnBottoneClick(ActionLogic action)
        {
            // Conditions

            if (action.parent.parentElement == _parent.AMCARC04_SFI04_sferaPinnacolo.logic)
            {
                _parent.PlayRockSound();

                // Hiding the loose sphere and showing the inserted one is what shows the insertion
                // on screen.
                _parent.ShowButton(GameObject.Find("SferaPinna"), false);
                _parent.ShowButton(GameObject.Find("SferaInser"), true);

                // The delayed ActivateButtons runs after the switch to State7 below. That state
                // has already created the elements for the buttons it reveals.
                new AutomationTimer(0.5f).SetOnEnd(() => { ActivateButtons(); });

                MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.AMCARC04_SFI04_sferaPinnacolo);
                
                // Change State
                _stateManager.Change(new AMCARC04_SFI04_State7(_parent));
            }
        }

        public void ActivateButtons()
        {
            _parent.PlayRockSound();

            _parent.ShowButton(GameObject.Find("BottoneOro"), true);
            _parent.ShowButton(GameObject.Find("BottoneO01"), true);
            _parent.ShowButton(GameObject.Find("BottoneO02"), true);
        }

        public override void OnNextSolutionStep()
        {
            MiniGamesUtils.AutomationClickOnViewElementAction(_parent.AMCARC04_SFI04_sferaPinnacolo, 0);
        }
    }


}
