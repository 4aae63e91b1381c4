/*
 * Draws, in the console's OnGUI, what a logic element is now: under the console's element-ID box
 * it lists the element's state and variables, its parent, its actions with who can do them, and
 * its children.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class ConsoleElementView
{
	public static void DrawElement(AdventureElementLogic element)
	{
		if (element == null)
		{
			return;
		}

		string text = element.ToStringWithSpace(string.Empty);
		text += "\nParent: " + (element.parent == null ? "-" : element.parent.Def.ID);

		text += "\nActions:";
		if (element.actions != null)
		{
			foreach (ActionLogic action in element.actions.GetAllActions())
			{
				text += " " + action.actionID + "(" + action.sourceID + ")";
			}
		}

		text += "\nChilds:";
		foreach (AdventureElementLogic child in element.childs)
		{
			text += " " + child.Def.ID;
		}

		GUI.Label(new Rect(Screen.width - 500, 64, 500, Screen.height - 64), text);
	}
}
