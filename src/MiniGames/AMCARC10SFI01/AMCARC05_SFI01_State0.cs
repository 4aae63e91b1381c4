/*
 * Shared base for the SFI01 scene states, plus the one state that scene uses. The base stores the
 * owning scene and adds elapsed seconds to _time on each Update. State0 adds a solution step that
 * clicks the scene's observe element, whose dialogue ends with Success.
 */
using PelveTec.AdventureEngine;
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

namespace MiniGames.AMCARC10SFI01
{
    public class AMCARC05_SFI01_BaseState : MiniGameState
    {
        protected AMCARC05_SFI01 _parent = null;
        /// <summary>
        /// Starts at zero when the state is built and grows by Time.deltaTime in each base Update.
        /// </summary>
        protected float _time = 0;

        public AMCARC05_SFI01_BaseState(AMCARC05_SFI01 parent_)
        {
            _parent = parent_;
        }

        public override void Update()
        {
            base.Update();
            _time += Time.deltaTime;
        }
    }

    public class AMCARC05_SFI01_State0 : AMCARC05_SFI01_BaseState
    {
        public AMCARC05_SFI01_State0(AMCARC05_SFI01 parent_)
            : base(parent_)
        {

        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update()
        {
            base.Update();
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();

            // Needs _baphometIO to exist already. AMCARC05_SFI01 creates it in Initialize before
            // changing to this state.
            MiniGamesUtils.AutomationClickOnViewElementAction(_parent._baphometIO, 0);
        }
    }
}
