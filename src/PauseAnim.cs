/*
 * Serializable settings for a pause animation: clip name, speed and blend time, a collision
 * direction and distance, and whether to play it on awake.
 */
using System;
using UnityEngine;

[Serializable]
public class PauseAnim
{
    public enum DIR_COLLISION
    {
        DIR_NONE,
        DIR_FRONT,
        DIR_LEFT,
        DIR_RIGHT,
        DIR_BEHIND
    }

    [SerializeField] public bool playPauseAnimOnAwake;
    [SerializeField] public DIR_COLLISION dirCollision;
	
    [SerializeField] public string nameAnim = string.Empty;
    [SerializeField] public float distCollision = 1.0f;
    [SerializeField] public float timeBlend = 0.6f;
    [SerializeField] public float animSpeed = 1.0f;		

    /// <summary>
    /// Repeats the field defaults and sets no collision direction and no play on awake.
    /// </summary>
    public PauseAnim()
    {
        nameAnim = string.Empty;
        distCollision = 1.0f;
        dirCollision = DIR_COLLISION.DIR_NONE;
        playPauseAnimOnAwake = false;
        timeBlend = 0.6f;
        animSpeed = 1.0f;
    }
}
