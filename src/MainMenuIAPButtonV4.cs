/*
 * Declares another empty menu element type with no members of its own.
 */
using UnityEngine;


public class MainMenuIAPButtonV4 : MainMenuActiveElement3D
{
	
}
