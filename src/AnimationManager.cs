/*
 * Drives named groups of legacy Animation clips, each entry naming a scene object found with
 * GameObject.Find and a clip on it. PlayAnimation starts every clip of one group at a speed and
 * records _wasPlaying and _lastSpeed per entry. PauseAllAnimations freezes clips by setting their
 * speed to zero, and ResumeAllAnimations restores the recorded speed only for entries still
 * flagged, so the flags link the calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationManager : MonoBehaviour {
	[System.Serializable]
	public class AnimElement{
		public string obj;
		public string objectAnimation;
        
        /// <summary>
        /// Set by PlayAnimation and cleared by ResetWasPlaying once the clip is no longer playing;
        /// ResumeAllAnimations only restores entries where this is true.
        /// </summary>
        public bool _wasPlaying;
        public float _lastSpeed = 1.0f;
	}
	
	[System.Serializable]
	public class ComplexAnimation{
		public string name = string.Empty;
		public List<AnimElement> anims;
	}
	
	public ComplexAnimation[] animations;
	
	/// <summary>
	/// Walks every group and clears the flag where the object, its Animation or the running clip is
	/// missing, so stale entries are not resumed later.
	/// </summary>
	void ResetWasPlaying(){
	    for(int i = 0; i < animations.Length; i++){
			for(int j = 0; j < animations[i].anims.Count; j++){
				GameObject _myGameObject = GameObject.Find(animations[i].anims[j].obj);
				if(_myGameObject == null || _myGameObject.animation == null || !_myGameObject.animation.IsPlaying(animations[i].anims[j].objectAnimation))
					animations[i].anims[j]._wasPlaying = false;
			}
		}
	}
	
	public void PlayAnimation(string nameanimation,float speed){
        ResetWasPlaying();
		if(animations != null)
		{
			for(int i = 0; i < animations.Length; i++){
				if(animations[i].name == nameanimation){
					for(int j = 0; j < animations[i].anims.Count; j++){
						GameObject _myGameObject = GameObject.Find(animations[i].anims[j].obj);
						if(_myGameObject != null)
						{
							// Speed is set on the clip state before Play so the clip starts at
							// that rate; a missing object is skipped.
							_myGameObject.animation[animations[i].anims[j].objectAnimation].speed = speed;
							_myGameObject.animation.Play(animations[i].anims[j].objectAnimation);
                            animations[i].anims[j]._wasPlaying = true;
                            animations[i].anims[j]._lastSpeed = speed;
						}
					}
					// Only the first group whose name matches is played, even if later groups
					// share the name.
					break;
				}
					
			}
		}
	}

	public void PauseAllAnimations(){
		foreach(ComplexAnimation _complexAnimation in animations){
			if(_complexAnimation.anims == null) continue;
			
			foreach(AnimElement _animation in _complexAnimation.anims){
				GameObject _myGameObject = GameObject.Find(_animation.obj);
				// The check uses the object's overall isPlaying, so the named clip's speed is
				// zeroed whenever any clip on that object is running.
				if(_myGameObject != null && _myGameObject.animation != null && _myGameObject.animation.isPlaying){
					_myGameObject.animation[_animation.objectAnimation].speed = 0.0f;
				}
			}
		}		
	}

    public void ResumeAllAnimations()
    {
        foreach (ComplexAnimation _complexAnimation in animations)
        {
            if (_complexAnimation.anims == null) continue;

            foreach (AnimElement _animation in _complexAnimation.anims)
            {
                GameObject _myGameObject = GameObject.Find(_animation.obj);
                if (_myGameObject != null && _myGameObject.animation != null && _animation._wasPlaying)
                {
                    // Example: a group played at speed 1.5 is paused to 0, and this sets it back
                    // to 1.5.
                    _myGameObject.animation[_animation.objectAnimation].speed = _animation._lastSpeed;
                }
            }
        }
    }

	public void StopAllAnimations()
	{
		foreach(ComplexAnimation _complexAnimation in animations){
			if(_complexAnimation.anims == null) continue;
			
			foreach(AnimElement _animation in _complexAnimation.anims){
				GameObject _myGameObject = GameObject.Find(_animation.obj);
				if(_myGameObject != null && _myGameObject.animation != null){
					_myGameObject.animation.Stop(_animation.objectAnimation);
				}
			}
		}
	}
}
