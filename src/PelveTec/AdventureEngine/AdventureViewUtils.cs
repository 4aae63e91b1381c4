/*
 * Scene helpers of the adventure view, reached through Self. Elements are looked up by logic ID
 * among the view's element views; an element with no object in the scene has the position its
 * logic last stored (PositionX/Y/Z), and distances to an element with neither are infinite.
 * LookAt turns an object about the vertical axis toward a target, a fraction speed * deltaTime of
 * the way each call, so a speed of 100 turns it at once. It also draws the black side bars that
 * frame a 4:3 picture on a wider screen, tells whether the pointer is on the interface, and on
 * mobile, where there is no pointer to follow, marks for a second where a new command is going.
 */
using UnityEngine;

namespace PelveTec.AdventureEngine
{
	public class AdventureViewUtils
	{
		protected static AdventureViewUtils _instance;

		public static AdventureViewUtils Self
		{
			get
			{
				if (_instance == null)
				{
					_instance = new AdventureViewUtils();
				}
				return _instance;
			}
		}

		public GameObject GetGameObjectOfLogicElementByID(string elementID)
		{
			if (Adventure.current == null || Adventure.current.view == null)
			{
				return null;
			}

			IAdventureElementView view = Adventure.current.view.GetElementByID(elementID);
			if (view is ViewModes.Default.AdventureElementView)
			{
				return ((ViewModes.Default.AdventureElementView)view).gameObject;
			}
			if (view is Component && (Component)view != null)
			{
				return ((Component)view).gameObject;
			}
			return null;
		}

		public Vector3 GetPositionOfLogicElementByID(string elementID)
		{
			Vector3 position;
			TryGetPositionOfLogicElementByID(elementID, out position);
			return position;
		}

		public Quaternion GetQuaternionBetweenTheViewsOfTwoLogicElementByID(string sourceElementID, string targetElementID)
		{
			GameObject source = GetGameObjectOfLogicElementByID(sourceElementID);
			if (source == null)
			{
				return Quaternion.identity;
			}

			Vector3 targetPosition;
			if (!TryGetPositionOfLogicElementByID(targetElementID, out targetPosition))
			{
				return source.transform.rotation;
			}
			return GetFlatLookRotation(source, targetPosition);
		}

		public float GetDistanceBetweenTheViewsOfTwoLogicElementByID(string elementAID, string elementBID)
		{
			Vector3 a;
			Vector3 b;
			if (!TryGetPositionOfLogicElementByID(elementAID, out a) || !TryGetPositionOfLogicElementByID(elementBID, out b))
			{
				return Mathf.Infinity;
			}
			return Vector3.Distance(a, b);
		}

		public float GetDistanceBetweenTheViewsOfLogicElementAndAPoint(AdventureElementLogic element, Vector3 point)
		{
			Vector3 position;
			if (element == null || !TryGetPositionOfLogicElementByID(element.Def.ID, out position))
			{
				return Mathf.Infinity;
			}
			return Vector3.Distance(position, point);
		}

		public void LookAt(GameObject source, GameObject target, float speed)
		{
			if (source == null || target == null)
			{
				return;
			}
			LookAtPoint(source, target.transform.position, speed);
		}

		public void LookAt(AdventureElementLogic element, Vector3 point, float speed)
		{
			if (element == null)
			{
				return;
			}
			GameObject source = GetGameObjectOfLogicElementByID(element.Def.ID);
			if (source == null)
			{
				return;
			}
			LookAtPoint(source, point, speed);
		}

		public bool IsMouseOnHUD()
		{
			return EvilGui.isOver;
		}

		/// <summary>
		/// Covers with black, in the GUI group guiID, the parts of the screen left and right of a
		/// centred 4:3 picture; nothing is drawn on a screen of 4:3 or narrower.
		/// </summary>
		public void Create4_3Bars(string guiID)
		{
			int barWidth = (Screen.width - Screen.height * 4 / 3) / 2;
			if (barWidth <= 0)
			{
				return;
			}

			EvilGuiPanel leftBar = EvilGuiPanel.create(guiID + ".Left4_3Bar", 0, 0, barWidth, Screen.height);
			leftBar.setSkin("IntroFadeOut");
			leftBar.setColor(Color.black);

			EvilGuiPanel rightBar = EvilGuiPanel.create(guiID + ".Right4_3Bar", Screen.width - barWidth, 0, barWidth, Screen.height);
			rightBar.setSkin("IntroFadeOut");
			rightBar.setColor(Color.black);
		}

		/// <summary>
		/// On mobile only: a small token shows for a second where the command goes (its target
		/// point, else its target element). The command's variables are set after it is created,
		/// so the token is placed one easing step later.
		/// </summary>
		public void CreateMobileCommandFeedback(AdventureCommandLogic commandLogic)
		{
			if (!PlatformManager.FxFactory.IsMobile || commandLogic == null)
			{
				return;
			}

			Easing.easeFloat(0, 1, 0, EasingType.Linear).setOnEasingComplete(delegate()
			{
				if (commandLogic.variables == null)
				{
					return;
				}

				Vector3 position;
				if (commandLogic.variables.HasVariable("TargetPositionX"))
				{
					position = new Vector3(commandLogic.variables.GetFloat("TargetPositionX", 0),
						commandLogic.variables.GetFloat("TargetPositionY", 0),
						commandLogic.variables.GetFloat("TargetPositionZ", 0));
				}
				else if (!TryGetPositionOfLogicElementByID(commandLogic.variables.GetString("TargetID", string.Empty), out position))
				{
					return;
				}

				GameObject token = GameObject.CreatePrimitive(PrimitiveType.Sphere);
				token.name = "_COMMANDFEEDBACK";
				GameObject.Destroy(token.collider);
				token.transform.position = position;
				token.transform.localScale = Vector3.one * 0.1f;
				token.AddComponent<AutoDestroyScript>().maxTime = 1f;
			});
		}

		protected bool TryGetPositionOfLogicElementByID(string elementID, out Vector3 position)
		{
			position = Vector3.zero;

			GameObject gameObject = GetGameObjectOfLogicElementByID(elementID);
			if (gameObject != null)
			{
				position = gameObject.transform.position;
				return true;
			}

			if (Adventure.current == null || Adventure.current.logic == null || string.IsNullOrEmpty(elementID))
			{
				return false;
			}
			AdventureElementLogic element = Adventure.current.logic.GetElementByID(elementID);
			if (element == null || !element.variables.HasVariable("PositionX"))
			{
				return false;
			}
			position = new Vector3(element.variables.GetFloat("PositionX", 0),
				element.variables.GetFloat("PositionY", 0),
				element.variables.GetFloat("PositionZ", 0));
			return true;
		}

		protected Quaternion GetFlatLookRotation(GameObject source, Vector3 point)
		{
			Vector3 direction = point - source.transform.position;
			direction.y = 0;
			if (direction.sqrMagnitude < 0.000001f)
			{
				return source.transform.rotation;
			}
			return Quaternion.LookRotation(direction);
		}

		protected void LookAtPoint(GameObject source, Vector3 point, float speed)
		{
			Quaternion rotation = GetFlatLookRotation(source, point);
			source.transform.rotation = Quaternion.Slerp(source.transform.rotation, rotation, Mathf.Clamp01(speed * Time.deltaTime));
		}
	}
}
