/*
 * Base and first states of a minigame that answer actions on its cassetto element. The base state
 * keeps the owning game, counts seconds since the state began, and answers these actions with talk
 * lines, while OnSerratura does nothing. State0 replaces the strike handler: it plays a hit sound
 * and moves to State1.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using MiniGames;

namespace MiniGames.AMCARC08SFI01
{
	public class AMCARC08_SFI01_BaseState : MiniGameState
	{
		protected AMCARC08_SFI01 _parent;

        protected float _time;


        public AMCARC08_SFI01_BaseState(AMCARC08_SFI01 parent_)
		{
			_parent = parent_;
		}

		
		public override void Update ()
		{
			base.Update ();
            // State0's OnNextSolutionStep waits until this passes one second.
            _time += Time.deltaTime;
		}

        public virtual void OnSerratura()
        {
            
        }
		public virtual void OnCassettoColpisci()
		{
			_parent.Talk("772",  "AMCARC08_SFI01_diag03");
		}

		public virtual void OnCassettoApri()
		{
			_parent.Talk("773","AMCARC08_SFI01_diag04");
		}
		
		public virtual void OnCassettoPremi()
		{
			_parent.Talk("772",  "AMCARC08_SFI01_diag03");
		}

		public virtual void OnCassettoSpintaUp()
		{
			_parent.Talk("773","AMCARC08_SFI01_diag04");
		}		
	}



    public class AMCARC08_SFI01_State0 : AMCARC08_SFI01_BaseState
    {


        public AMCARC08_SFI01_State0( AMCARC08_SFI01 parent_ ) : base( parent_ )
		{
		}



        
        
        public override void OnCassettoColpisci()
		{ 
            _parent.PlaySound("colpo0",1.0f);
			_stateManager.Change( new AMCARC08_SFI01_State1(_parent) );
		}

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();

            if (_time > 1.0f)
            {
                // After that first second, every step clicks cassettoIO again.
                MiniGamesUtils.AutomationClickOnViewElementAction(_parent.cassettoIO);
            }
        }




    }







}
