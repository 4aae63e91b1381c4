/*
 * Serializable pairing of a model GameObject with its texture.
 */
using System;
using UnityEngine;

[Serializable]
public class CViewportMappingModels
{
	public GameObject model;
	public Texture texture;
}
