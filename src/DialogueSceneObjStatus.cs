/*
 * Holds the state of one scene object for a dialogue sentence: its name, target and start
 * transforms, an optional linked object with its own transform, and flags for visibility,
 * repositioning and reset.
 */
using UnityEngine;

public class DialogueSceneObjStatus
{
    public string nameObject;
    public Vector3 position;
    public Vector3 rotation;
    public string nameLink;
    public Vector3 linkPosition;
    public Vector3 linkRotation;
    public Vector3 startPosition;
    public Vector3 startRotation;
    public bool changePosition;
    public bool startVisibility;
    public bool visible;
    public bool resetObj;

    public DialogueSceneObjStatus()
    {
        nameObject = string.Empty;
        position = Vector3.zero;
        rotation = Vector3.zero;
        nameLink = string.Empty;
        linkPosition = Vector3.zero;
        linkRotation = Vector3.zero;
        startPosition = Vector3.zero;
        startRotation = Vector3.zero;
        // By default an object starts visible and unmoved, and every vector is zero.
        startVisibility = true;
        resetObj = false;
        changePosition = false;
        visible = true;
    }
}
