/*
 * Plays the clip each time the watched element reaches toStateID after having been in fromStateID.
 * Being in the from state arms _flag, and reaching the to state plays the sound and clears the
 * flag. Any states in between keep the flag armed.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class PlaySoundOnStateChangeScript : MonoBehaviour {
    public string logicElementID;
    public string fromStateID;
    public string toStateID;

    public AudioClip clip;
    bool _flag;

    AdventureElementLogic _logicElement;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Adventure.current == null) return;

        if(_logicElement == null)
        {
            // The frame that performs the lookup returns early; if the lookup gives null, it is
            // retried on the next frame.
            _logicElement = Adventure.current.logic.GetElementByID(logicElementID);
            return;
        }

        if(_logicElement.CurrentStateID == toStateID  && _flag == true)
        {
           
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, ResourcesManager.Self.sfxVolume);
            _flag = false;
        }

        // Arming is checked after playing, so the next play needs another visit to fromStateID.
        if (_logicElement.CurrentStateID == fromStateID)
        {
            _flag = true;
        }
	}
}
