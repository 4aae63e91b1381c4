/*
 * Base for the AMVILL01_SFI01 states: it keeps the owning background, adds elapsed time to _time
 * on each Update, and leaves OnBottoneClick empty for states to override.
 */
using PelveTec.AdventureEngine;
using PelveTec.States;
using UnityEngine;

namespace MiniGames.AMCARC10SFI01
{
   public class AMVILL01_SFI01_BaseState : MiniGameState
   {
      protected AMVILL01_SFI01 _parent;
      protected float _time;
      public AMVILL01_SFI01_BaseState(AMVILL01_SFI01 parent_)
      {
         this._parent = parent_;
      }

      public override void Update()
      {
         base.Update();
         this._time += Time.deltaTime;
      }

      public virtual void OnBottoneClick(ActionLogic action)
      {
      }
   }
}
