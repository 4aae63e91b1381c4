/*
 * Base of the default view's states. It counts the seconds spent in the state, tells a released
 * left or right button apart, and turns finger gestures in accessibility mode into the keyboard's
 * tab (one finger) and ok (two fingers) for one frame, five fingers going to Manage5Finger; a
 * gesture counts once every finger has lifted, with the most fingers seen while it lasted. The
 * main state, navigation or mini-game, records itself in _lastMainStateType, so any state can go
 * back to it; a state can also go back to the one it came from, or to navigation. Picking on the
 * scene is the view's own.
 */
using System;
using UnityEngine;
using PelveTec.Accessibiliy;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureView_Default_State : AdventureViewState
	{
		/// <summary>
		/// Main state type (navigation or mini-game) last entered; shared by all the states.
		/// </summary>
		protected static Type _lastMainStateType;

		/// <summary>
		/// Seconds since the state was entered.
		/// </summary>
		protected float time;

		protected bool _canTouch;
		protected int _nTempTouches;

		protected AdventureView_Default defaultView
		{
			get { return Adventure.current.view as AdventureView_Default; }
		}

		public override void Initialize()
		{
			base.Initialize();
			time = 0;

			// A gesture read by the state that was left must not be read again by this one.
			SetTouchKeys(false, false);
		}

		public override void Update()
		{
			base.Update();
			time += Time.deltaTime;
		}

		protected bool Click()
		{
			return Input.GetMouseButtonUp(0);
		}

		protected bool RightClick()
		{
			return Input.GetMouseButtonUp(1);
		}

		protected void ManageAccessibilityTouches()
		{
			SetTouchKeys(false, false);

			if (!AdventureConfig.AccessibilityToggle)
			{
				return;
			}

			int nTouches = Input.touches.Length;
			if (nTouches == 0)
			{
				_canTouch = true;
			}
			// Fingers already down when the state began are not a gesture of this state.
			if (!_canTouch)
			{
				return;
			}

			if (nTouches > _nTempTouches)
			{
				_nTempTouches = nTouches;
			}
			if (nTouches > 0)
			{
				return;
			}

			int nTouchesUp = _nTempTouches;
			_nTempTouches = 0;

			switch (nTouchesUp)
			{
				case 1:
					SetTouchKeys(true, false);
					break;
				case 2:
					SetTouchKeys(false, true);
					break;
				case 5:
					Manage5Finger();
					break;
			}
		}

		protected void SetTouchKeys(bool oneTouch, bool twoTouch)
		{
			if (AccessibilityManager.currentKeyb == null)
			{
				return;
			}
			AccessibilityManager.currentKeyb.oneTouch = oneTouch;
			AccessibilityManager.currentKeyb.twoTouch = twoTouch;
		}

		protected virtual void Manage5Finger()
		{
		}

		protected virtual void PlayHelp()
		{
			if (AdventureConfig.AccessibilityToggle)
			{
				AdventureAccessibility.PlayHelp_GamePC();
			}
		}

		/// <summary>
		/// Called on the main state entered after an item was dropped on an element; the drop's
		/// action has already been fired, so only a state with its own listeners reacts.
		/// </summary>
		public virtual void Drop(string elementAID, string elementBID)
		{
		}

		/// <summary>
		/// Enters the main state last entered (navigation when none yet) and returns it.
		/// </summary>
		public AdventureView_Default_State CommonBackToMainState()
		{
			Type mainStateType = _lastMainStateType;
			if (mainStateType == null)
			{
				mainStateType = typeof(AdventureView_Default_State_Navigation);
			}
			return defaultView.ChangeState(mainStateType) as AdventureView_Default_State;
		}

		/// <summary>
		/// Enters the state this one came from; a state entered without one, or from its own type,
		/// goes back to the main state.
		/// </summary>
		public void CommonBackToPrevious()
		{
			if (previousStateType == null || previousStateType == GetType())
			{
				CommonBackToMainState();
				return;
			}
			defaultView.ChangeState(previousStateType);
		}

		public void CommonBackToNavigation()
		{
			defaultView.ChangeState<AdventureView_Default_State_Navigation>();
		}

		protected void CommonPickOnScene()
		{
			defaultView.CommonPickOnScene();
		}
	}
}
