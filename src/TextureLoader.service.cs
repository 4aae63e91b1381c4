/*
 * Service that loads a UnityEngine Texture from a given file path.
 */
using UnityEngine;
using PelveTec.Services;

/// <summary>
/// Interface rappresenting a generic loader of UnityEngine.Texture from a file
/// </summary>
public interface ITextureLoader : IService
{
    Texture Load(string filePath);
}
