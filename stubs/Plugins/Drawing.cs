/*
 * Stand-in for the debug-drawing helper (Drawing.DrawRay): nothing is drawn here, so it draws
 * nothing.
 */
using UnityEngine;

public class Drawing
{
	public static void DrawRay(Vector3 start, Vector3 direction, Color color = default(Color), float duration = 0f)
	{
	}
}
