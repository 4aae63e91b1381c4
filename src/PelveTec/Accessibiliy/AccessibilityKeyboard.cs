/*
 * Wraps Unity's legacy Input API into per-action queries for focus navigation. OnOk, OnTab and
 * OnUnTab also read the public touch and swipe flags; this class never sets or clears them. The
 * axis methods turn the raw Horizontal and Vertical axes into one-shot presses, using
 * per-direction state kept between calls.
 */
using UnityEngine;

namespace PelveTec.Accessibiliy
{
	public class AccessibilityKeyboard
	{
		/// <summary>
		/// For each direction: the frame of the latest call, the frame of the previous call, and
		/// whether the axis was past the threshold at the last recorded frame.
		/// </summary>
		float currentFrameYD, oldFrameYD, oldVYD;
		float currentFrameYU, oldFrameYU, oldVYU;
		float currentFrameXL, oldFrameXL, oldVXL;
		float currentFrameXR, oldFrameXR, oldVXR;
		/// <summary>
		/// Raw axis values beyond plus or minus soglia count as pressed, so at 0.9 partial stick
		/// tilts are ignored.
		/// </summary>
		float soglia = 0.9f;

		bool pressedXL = false;
		bool pressedXR = false; 

		public bool oneTouch = false;
		public bool twoTouch = false;
		public bool swipeRight = false;
		public bool swipeLeft = false;

		public bool getYAxisDown()
		{
			string axisName = "Vertical";
			oldFrameYD   = currentFrameYD;
			currentFrameYD = Time.frameCount;

			float value =  Input.GetAxisRaw(axisName);
			if (value < -soglia) value = 1f;
			else value = 0f;

			// Returns true only on the change from released to pressed. A second call in the same
			// frame sees oldVYD already at 1 and returns false. A release is recorded only on the
			// first call of a later frame.
			if ((value == 1) && (oldVYD == 0)) 
			{
				oldVYD = value;
				return true;
			} 
			else if (currentFrameYD != oldFrameYD) 
			{
				oldVYD = value;
			}
			return false;
		}

		public bool getYAxisUp()
		{
			string axisName = "Vertical";
			oldFrameYU   = currentFrameYU;
			currentFrameYU = Time.frameCount;

			float value =  Input.GetAxisRaw(axisName);
			if (value > soglia) value = 1f;
			else value = 0f;

			if ((value == 1) && (oldVYU == 0)) 
			{
				oldVYU = value;
				return true;
			} 
			else if (currentFrameYU != oldFrameYU) 
			{
				oldVYU = value;
			}
			return false;
		}

		public bool getXAxisLeft()
		{
			string axisName = "Horizontal";
			oldFrameXL   = currentFrameXL;
			currentFrameXL = Time.frameCount;

			float value =  Input.GetAxisRaw(axisName);
			if (value < -soglia) value = 1f;
			else value = 0f;

			// Unlike the Y methods, pressedXL keeps returning true for every further call in the
			// press frame. On the next frame oldVXL becomes 1 and pressedXL clears, so holding the
			// stick gives no repeat until the axis drops below the threshold.
			if (!pressedXL && (value == 1) && (oldVXL == 0)) 
			{
				pressedXL = true;
				return pressedXL;
			} 
			else if (currentFrameXL != oldFrameXL) 
			{
				oldVXL = value;
				pressedXL= false;
			}
			return pressedXL;

		}

		public bool getXAxisRight()
		{

			string axisName = "Horizontal";
			oldFrameXR   = currentFrameXR;
			currentFrameXR = Time.frameCount;

			float value =  Input.GetAxisRaw(axisName);

			if (value > soglia) value = 1f;
			else value = 0f;

			if (!pressedXR && (value == 1) && (oldVXR == 0)) 
			{
				pressedXR = true;
				return pressedXR;
			} 
			
			else if (currentFrameXR != oldFrameXR) 
			{
				oldVXR = value;
				pressedXR = false;
			}
			return pressedXR;
		}

		public bool OnOk()
		{
			bool result = 
				(Input.GetKeyDown(KeyCode.Space)      || 
				 Input.GetKeyDown(KeyCode.KeypadEnter) ||
				 Input.GetKeyDown(KeyCode.Return) || twoTouch);

			return result;
		}

		public bool OnSpecialOK()
		{
			return (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetButtonDown("Fire") || Input.GetKeyDown(KeyCode.Return));
		}

		public bool OnTab()
		{
			bool result = 
				((Input.GetKeyDown(KeyCode.Tab) && !Input.GetKey(KeyCode.LeftShift)) || oneTouch || swipeRight);

			return result;
		}

		public bool OnUnTab()
		{
			bool result = 
				(Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Tab) || swipeLeft);
			
			return result;
		}

		public bool OnRight()
		{
			return Input.GetKeyDown(KeyCode.RightArrow);
		}

		public bool OnLeft()
		{
			return Input.GetKeyDown(KeyCode.LeftArrow);
		}
		
		public bool OnUp()
		{
			return Input.GetKeyDown(KeyCode.UpArrow);
		}

		public bool OnDown() 
		{
			return Input.GetKeyDown(KeyCode.DownArrow);
		}

		public bool OnSelectKeys()
		{
			return (OnRight() || OnLeft() || OnUp() || OnDown() || OnTab());
		}
	}
}
