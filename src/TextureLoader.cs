/*
 * Loads a Unity Resources asset by path and returns null if it is missing or is not a Texture.
 */
using UnityEngine;
using PelveTec.Services;

public class TextureLoader : IService, ITextureLoader
{
	public Texture Load(string filePath)
	{
		object assetObj = Resources.Load(filePath);
		
		return assetObj as Texture;
	}
}
