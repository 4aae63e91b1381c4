/*
 * Plays clips from audioEffects by index on the object's AudioSource, adding one at start if
 * needed, and remembers the last index so ResumeAudio can play that clip again from its start.
 */
using UnityEngine;

public class AnimMediaPlayer : MonoBehaviour
{
	public AudioClip[] audioEffects;
    private int _lastAudio = -1;
	
	// Use this for initialization
	void Start ()
	{
		if(audioEffects != null && gameObject.audio == null)
			gameObject.AddComponent<AudioSource>();
		
		audio.playOnAwake = false;
	}

    public void ResumeAudio()
    {
        // -1 means nothing has been played yet, so resuming then does nothing.
        if(_lastAudio >= 0)
            PlayAudio(_lastAudio);
    }
	
	public void PlayAudio(int id_audio)
    {
        _lastAudio = id_audio;
		
        if(audioEffects[id_audio] != null)
		{
			audio.clip = audioEffects[id_audio];
			audio.Play();
		}
    }

    public void PauseAudio()
    {
        audio.Pause();
    }

    public void StopAudio()
    {
        audio.Stop();
    }
}
