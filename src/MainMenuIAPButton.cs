/*
 * Declares an empty menu element type that adds nothing to its base class.
 */
using UnityEngine;


public class MainMenuIAPButton : MainMenuActiveElement3D
{
	
}
