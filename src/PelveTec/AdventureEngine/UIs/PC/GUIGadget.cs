/*
 * Base for the PC GUI widgets. Setting position stores it and calls the overridable
 * UpdatePosition, and static helpers classify the screen width.
 */
using UnityEngine;

namespace PelveTec.AdventureEngine.UIs.PC
{
	public class GUIGadget : IGUI
	{


		protected Vector3 _position;

		public GUIGadget()
		{


		}

		/// <summary>
		/// Stored as a Vector3 but exposed as a Vector2, so z is dropped on read and set to 0 on
		/// write.
		/// </summary>
		public virtual Vector2 position
		{
			get { return _position; }
			set
			{
				_position = value;
				UpdatePosition();
			}
		}
		public virtual string GetLabel()
		{
			return string.Empty;
		}
		public virtual string GetAudioID()
		{
			return string.Empty;
		}
		protected virtual void UpdatePosition() { }


		public virtual void Destroy() { }


		public static string GetSmallSuffix()
		{
			if (IsSmall())
			{
				return "_small";
			}
			else
			{
				return string.Empty;
			}
		}
		public static bool IsSmall()
		{
			// Widths from 500 to 1500 count as neither small nor big.
			return Screen.width < 500;
		}
		public static bool IsBig()
		{
			return Screen.width > 1500;
		}
	}
}
