/*
 * Serializable holder of a part's name and image texture.
 */
using System;
using UnityEngine;

[Serializable]
public class FacePart
{
	private string partName;
	private Texture2D partImage;
}
