/*
 * Drives a character's legacy Animation component. It plays named clips with crossfades, and when
 * a clip is not on the component it loads it from a per-character resource prefab. When a
 * once-only clip nears its end it returns to idle, and while idle it starts timed pause
 * animations. It fires frame-timed events (sounds, picking up or dropping objects, messages) and
 * offers a manual timeline mode, where scheduled clips are sampled at an explicit time with
 * computed weights. In LateUpdate it turns a neck bone toward a target. Init (run from Awake) must
 * finish before Update does anything. The manual mode expects AddAnimationAtTime calls, then
 * SwitchToManual, then PlayAnimationAtTime each frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PelveTec.AdventureEngine;

/// <summary>
/// Skeletal Animation manager
/// </summary>
public class SkeletalAnimationManager: MonoBehaviour
{	
	/// <summary>
	/// Kinds of action an animation event can trigger in Update: SOUND plays a clip on the effects
	/// source, PICK_ITEM parents a found object to a bone, DROP_ITEM unparents it, and MESSAGE
	/// calls SendMessage on a named component.
	/// </summary>
	public enum ANIM_ACTION : int
	{
		PICK_ITEM,
		DROP_ITEM,
		SOUND,
		MESSAGE
	};
	
	//Init
	private bool InitOK = false;
	
	public float _lastTimeAnim = 0.0f;

    public string IdleAnim = "idle";
	//Current Animation
	private string _currentAnim = "idle";
	/// <summary>
	/// Clip that SwitchToManual fades to; CalculateAnimationBounds sets it to the first timeline
	/// entry and PlayAnimationAtTime updates it to the last active entry.
	/// </summary>
	private string _currentAnimManual = string.Empty;
	public float blendTimeIdle = 1.0f;
	public float speedIdle = 1.0f;
	public float _lastSpeed = 1.0f;
	public string _lastAnim = string.Empty;
	
	private string[] intAnims = null;
	/// <summary>
	/// Names of clips copied onto the component at runtime by PlayAnimation; Update removes them
	/// all when cleanup has been requested.
	/// </summary>
	private System.Collections.Generic.List<string> extAnims = null;
	/// <summary>
	/// Timeline entries kept in ascending startTime order by AddAnimationAtTime, which never places
	/// two adjacent entries with the same clip name.
	/// </summary>
	private System.Collections.Generic.List<AnimManual> manualAnims = null;
	private int _counterManualAnim = 0;
	
	/// <summary>
	/// One entry of the manual timeline. The four t_ fields are filled by CalculateAnimationBounds:
	/// blend-in runs from startTime to startTime plus blendtime, and blend-out runs over the next
	/// entry's blend-in window.
	/// </summary>
	public class AnimManual {
		public string nameanim = string.Empty;
		public float startTime = 0;
		public float blendtime = 1.0f;
		public float speed = 1.0f;
		/// <summary>
		/// Real seconds for one play of the clip, i.e. clip length divided by speed; a 2 second
		/// clip at speed 2 gives 1.
		/// </summary>
		public float len = 0;
		public float t_init_blendIn = 0;
		public float t_init_blendOut = 0;
		public float t_end_blendIn = 0;
		public float t_end_blendOut = 0; 
		
		public float currentBlend = 0.0f;
		public float currentTime = 0.0f;
		
		/// <summary>
		/// Identifier returned by AddAnimationAtTime; when an add is merged into an existing entry,
		/// that entry's ID is returned instead.
		/// </summary>
		public int _ID;
		public bool isActive = false;
	}
	
	//Clean Animations
	private bool _cleanUnusedAnimations = false;
	/// <summary>
	/// True when the current idle clip was loaded at runtime, which makes Update refuse to clean
	/// external clips.
	/// </summary>
	private bool _idleIsExternal = false;
	
	//Control manual 
	public bool MANUAL = false;
	/// <summary>
	/// World forward of the character, refreshed each Update; used for the pause raycasts and the
	/// look-at angle test.
	/// </summary>
	private Vector3 dirChar = Vector3.forward;
	
	//Head LookAt
	public bool EnableLookAt = true;
	/// <summary>
	/// Remembered look-at preference, saved while a pause animation forces EnableLookAt off and
	/// restored when another clip or idle plays.
	/// </summary>
	private bool _lookAtEnable = true;
	public GameObject neck_skeleton = null;
	/// <summary>
	/// Neck rotation captured in Init and applied after LookRotation as a fixed offset, so the
	/// aimed neck keeps its rest orientation relative to the look direction.
	/// </summary>
	private Quaternion startNeckRot;
	public float maxLookAtAngle = 70;
	public float maxLookAtAngleUp = 20;
	/// <summary>
	/// Both limits are compared with the angle between the target direction and world up; by
	/// default the target must lie between 20 and 125 degrees from straight up.
	/// </summary>
	public float maxLookAtAngleDown = 125;
	public Transform target = null;
	public float speedblendInitLookAt = 2.0f;
	public float speedblendEndLookAt = 3.0f;
	
	/// <summary>
	/// Auto-look distances are squared in Update before comparison, so they are in world units
	/// here.
	/// </summary>
	public float nearDistAutoLook = 0;
	public float farDistAutoLook = 100;
	
	/// <summary>
	/// lastNeckRot1 is the pose to blend away from when look-at releases; lastNeckRot2 is the pose
	/// to blend away from when look-at engages.
	/// </summary>
	private Quaternion lastNeckRot1;
	private Quaternion lastNeckRot2;
	private int _last_id_Target = -1;
	private List<Transform> autolookGameObjects = null;
	private bool autoLook = false;
	private Vector3 target_dir = Vector3.zero;
	/// <summary>
	/// Blend factors between 0 and 1 advanced in LateUpdate: step 1 drives release, step 2 counts
	/// down while engaging.
	/// </summary>
	private float _stepLookAt1 = 0.0f;
	private float _stepLookAt2 = 0.0f;
	
	
	//Pause animations
	public PauseAnim[] pauseAnimations = null;
	public bool EnablePauseAnim = true;
	private string _nextPauseAnim = string.Empty;
	public float minTime = 5.0f;
	public float maxTime = 10.0f;
	private float _timerPause = 0.0f;
	/// <summary>
	/// Seconds idle must hold full weight before the next pause animation; re-drawn between minTime
	/// and maxTime each time one plays.
	/// </summary>
	private float _timeNextPause = 10.0f;
	private bool _startWithPauseAnim = false;
	
	//Manual anims
	private float _frame = 0.0f;
	public bool SHOW_ANIM_FRAME = false;
	private string _nameanim = String.Empty;
	
	//Events
	public string objInteraction = string.Empty;
	
	/// <summary>
	/// Default parent bone for picked-up objects when the event defines no bone of its own.
	/// </summary>
	public Transform Bone = null;
	/// <summary>
	/// Object last found by a pick or drop event; CrossFade drops it when the current clip's event
	/// asks for that.
	/// </summary>
	private GameObject obj = null;
	
	//Default sound
	public int defaultSound = 0;
	
	//Events anims
	public AnimEvent[] animationEvents = null;
	
	/// <summary>
	/// times holds each event's trigger time in clip seconds; _lastTime holds the previous frame's
	/// wrapped clip time, so a crossing can be detected.
	/// </summary>
	private float[] times = null;
	private float[] _lastTime = null;
	
	//Events anims - sounds
	private AudioSource fx_audio = null;
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	void Awake() 
	{ 
		// Setup runs in Awake so other components can call the public methods from their Start.
		Init();
	}
	public void Init()
	{
		// Cleared first so Update does nothing while a re-init is in progress.
		InitOK = false;
		
		//Animations
		if(extAnims == null)
		{
			extAnims = new System.Collections.Generic.List<string>();
		}
		
		if(manualAnims == null)
		{
			manualAnims = new System.Collections.Generic.List<AnimManual>();
		}
		
		//LookAt system
		if(neck_skeleton != null)
		{
			startNeckRot = neck_skeleton.transform.rotation;
		}
		
		//Events Anims
		if(animationEvents != null && animationEvents.Length > 0)
		{
			if(Bone == null)
			{
				Debug.LogWarning("(Bone) Link bone not defined");
			}
			
			times = new float[animationEvents.Length];
			_lastTime = new float[animationEvents.Length];
			
			for(int i = 0; i < animationEvents.Length; i++)
			{
				// Converts the event frame into seconds at 24 frames per second; frame 48 gives
				// 2.0.
				times[i] = (float)animationEvents[i].Frame/24.0f;
				_lastTime[i] = 0.0f;
			}
			
			//Search at least one animation with sound action
			for(int i = 0; i < animationEvents.Length; i++)
			{
				if(animationEvents[i].Action == ANIM_ACTION.SOUND)
				{
					// The second AudioSource on the object is reused when more than one exists;
					// otherwise a new one is added. Volume comes from the global sfx setting.
					AudioSource[] rs = (AudioSource[])this.gameObject.GetComponents<AudioSource>();
					if(rs.Length > 1)
					{
						fx_audio = (AudioSource)(rs[1]);
						fx_audio.volume = ResourcesManager.Self.sfxVolume;
						fx_audio.playOnAwake = false;
						fx_audio.rolloffMode = AudioRolloffMode.Linear;
					}else
					{
						fx_audio = (AudioSource)this.gameObject.AddComponent(typeof(AudioSource));
						fx_audio.volume = ResourcesManager.Self.sfxVolume;
						fx_audio.playOnAwake = false;
						fx_audio.rolloffMode = AudioRolloffMode.Linear;
					}
					// One source serves every sound event, so the search stops at the first one.
					break;
				}
			}
		}
		
		// Recreated on each Init, so any previously added auto-look items are dropped.
		autolookGameObjects = new List<Transform>();
		
		//Pause anim
		_startWithPauseAnim = false;
		// The first pause animation flagged to play on awake starts at once with no blend. Setting
		// _timeNextPause to maxTime delays the next random pause by the longest interval.
		for(int i = 0; i < pauseAnimations.Length; i++)
		{
			if(pauseAnimations[i].playPauseAnimOnAwake == true)
			{
				PlayAnimation(pauseAnimations[i].nameAnim,0.0f, 1.0f);
				_startWithPauseAnim = true;
				_timeNextPause = maxTime;
				break;
			}
		}
		
		InitOK = true;
	}
	
	/// <summary>
	/// Gets the current animation.
	/// </summary>
	/// <returns>The current animation.</returns>
	public string GetCurrentAnim()
	{
		return _currentAnim;
	}
	
	public bool StartWithPauseAnim()
	{
		return _startWithPauseAnim;
	}
	/// <summary>
	/// Cross the fade.
	/// </summary>
	/// <param name="anim">Animation.</param>
	/// <param name="blendTime">Blend time.</param>
	/// <param name="mode">Mode.</param>
	private void CrossFade(string anim, float blendTime, PlayMode mode)
	{
		// Before switching clips, if the clip being left has an event flagged dropItemOnChange,
		// the held object is released with physics and unparented. Only the first such event is
		// handled.
		for(int i = 0; i < animationEvents.Length; i++)
		{
			// Events whose clip is not on the component are ignored.
			if(animation[animationEvents[i].nameanim] == null)
			{
				continue;
			}
			
			if(animationEvents[i].nameanim == _currentAnim)
			{
				if(animationEvents[i].dropItemOnChange == true)
				{
					if(obj != null)
					{
						if(animationEvents[i].applyPhysicsToObj == true)
						{
							if(obj.rigidbody == null)
							{
								obj.AddComponent<Rigidbody>();
							}
						}
						
						if(obj.rigidbody != null)
							obj.rigidbody.isKinematic = false;
						
						obj.transform.parent = null;
					}
					break;
				}
			}
		}
		
		animation.CrossFade(anim, blendTime, mode);
	}
	
	/// <summary>
	/// Sets the idle animation.
	/// </summary>
	/// <param name="nameanim">Nameanim.</param>
	public string SetIdleAnimation(string nameanim)
	{
		// The idle is only replaced when the clip exists on the component. The external flag is
		// recomputed either way, and the returned name shows whether the change took effect.
		if(animation[nameanim] != null)
		{
			IdleAnim = nameanim;
			if(_currentAnim != IdleAnim)
			{
				animation[IdleAnim].speed = speedIdle;
				CrossFade(IdleAnim, blendTimeIdle, PlayMode.StopAll);
				_currentAnim = IdleAnim;
			}
		}
		
		_idleIsExternal = false;
		if(extAnims != null)
		{
			for(int i = 0; i < extAnims.Count; i++)
			{
				if(extAnims[i] == nameanim)
				{
					_idleIsExternal = true;
					break;
				}
			}
		}
		
		return IdleAnim;
	}
	
	/// <summary>
	/// Sets the look at.
	/// </summary>
	/// <param name="val">If set to <c>true</c> value.</param>
	public void SetLookAt(bool val)
	{
		// Both values are set so that PlayAnimation's restore after a pause animation gives back
		// this choice.
		_lookAtEnable = val;
		EnableLookAt = val;
	}
	
	/// <summary>
	/// Plaies the pause animation.
	/// </summary>
	public void PlayPauseAnimation()
	{
		// First, if no choice is pending and a neck exists, it casts rays from the neck to the
		// left, right, front and back for the ControlledCharacter layer within each entry's
		// distCollision. The first directional entry whose ray hits is played and recorded in
		// _nextPauseAnim. Update clears that record once idle loses full weight.
		if(pauseAnimations != null)
		{
			if(_nextPauseAnim == string.Empty)
			{
				//Play anim based on ray
				if(neck_skeleton != null)
				{
					//Collision left
					for(int i = 0; i < pauseAnimations.Length; i++)
					{
						// Cross(forward, up) points to the character's left in Unity's left-handed
						// axes; Cross(forward, -up) gives the right.
						Ray ray = new Ray(neck_skeleton.transform.position, Vector3.Cross(dirChar, Vector3.up));
						if(pauseAnimations[i].dirCollision == PauseAnim.DIR_COLLISION.DIR_LEFT)
						{
							// Layer index shifted into a single-bit mask, so only
							// ControlledCharacter colliders count.
							if(Physics.Raycast(ray, pauseAnimations[i].distCollision, 1 << LayerMask.NameToLayer("ControlledCharacter")))
							{
								_nextPauseAnim = pauseAnimations[i].nameAnim;
								PlayAnimation(pauseAnimations[i].nameAnim, pauseAnimations[i].timeBlend, pauseAnimations[i].animSpeed);
								break;
							}
						}
						
						//Collision right
						ray = new Ray(neck_skeleton.transform.position, Vector3.Cross(dirChar, -Vector3.up));
						if(pauseAnimations[i].dirCollision == PauseAnim.DIR_COLLISION.DIR_RIGHT)
						{
							if(Physics.Raycast(ray, pauseAnimations[i].distCollision, 1 << LayerMask.NameToLayer("ControlledCharacter")))
							{
								_nextPauseAnim = pauseAnimations[i].nameAnim;
								PlayAnimation(pauseAnimations[i].nameAnim, pauseAnimations[i].timeBlend, pauseAnimations[i].animSpeed);
								break;
							}
						}
						
						//Collision front
						ray = new Ray(neck_skeleton.transform.position, dirChar);
						if(pauseAnimations[i].dirCollision == PauseAnim.DIR_COLLISION.DIR_FRONT)
						{
							if(Physics.Raycast(ray, pauseAnimations[i].distCollision, 1 << LayerMask.NameToLayer("ControlledCharacter")))
							{
								_nextPauseAnim = pauseAnimations[i].nameAnim;
								PlayAnimation(pauseAnimations[i].nameAnim, pauseAnimations[i].timeBlend, pauseAnimations[i].animSpeed);
								break;
							}
						}
						
						//Collision behind
						ray = new Ray(neck_skeleton.transform.position,-dirChar);
						if(pauseAnimations[i].dirCollision == PauseAnim.DIR_COLLISION.DIR_BEHIND)
						{
							if(Physics.Raycast(ray, pauseAnimations[i].distCollision, 1 << LayerMask.NameToLayer("ControlledCharacter")))
							{
								_nextPauseAnim = pauseAnimations[i].nameAnim;
								PlayAnimation(pauseAnimations[i].nameAnim, pauseAnimations[i].timeBlend, pauseAnimations[i].animSpeed);
								break;
							}
						}
					}
				}
			}
			
			//Select a pause anim
			if(_nextPauseAnim == string.Empty)
			{
				// Random fallback: Range with ints excludes the upper bound, so any index can come
				// up. A directional entry drawn here is replaced by entry 0. An empty array yields
				// index 0, which fails the bounds check, so nothing plays.
				int count = pauseAnimations.Length;
				int i = UnityEngine.Random.Range(0, count);
				if(i < count)
				{
					if(pauseAnimations[i].dirCollision == PauseAnim.DIR_COLLISION.DIR_NONE)
					{
						PlayAnimation(pauseAnimations[i].nameAnim, pauseAnimations[i].timeBlend, pauseAnimations[i].animSpeed);
					}else
					{
						PlayAnimation(pauseAnimations[0].nameAnim, pauseAnimations[0].timeBlend, pauseAnimations[0].animSpeed);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Plaies the idle animation.
	/// </summary>
	public void PlayIdleAnimation()
	{
		PlayAnimation(IdleAnim, blendTimeIdle, speedIdle);
	}
	
	
	/// <summary>
	/// Plaies the animation.
	/// </summary>
	/// <param name="nameanim">Nameanim.</param>
	/// <param name="blendtime">Blendtime.</param>
	/// <param name="speed">Speed.</param>
	public void PlayAnimation(string nameanim, float blendtime, float speed = 1)
	{
		// A pause animation turns look-at off and saves the previous setting; any other clip
		// restores the saved setting.
		if(pauseAnimations != null)
		{
			bool hasPauseAnim = false;

			for(int i = 0; i < pauseAnimations.Length; i++)
			{
				if(nameanim == pauseAnimations[i].nameAnim)
				{
					_lookAtEnable = EnableLookAt;
					EnableLookAt = false;
					hasPauseAnim = true;
					break;
				}
			}
			
			if(!hasPauseAnim)
			{
				EnableLookAt = _lookAtEnable;
			}
		}
		
		bool playAnimation = false;
		// When the clip is already on the component, only its speed is set before fading.
		foreach(AnimationState state in animation)
		{
			if(state.name == nameanim)
			{
				playAnimation = true;
				state.speed = speed;
				break;
			}
		}
		
		if(playAnimation == false)
		{
			// Missing clips are copied from the Animation on a prefab at
			// Characters/animations/<object name>_sk_anim and recorded in extAnims. If the prefab
			// is missing, it warns and returns without changing _currentAnim.
			string path = "Characters/animations/" + gameObject.name + "_sk_anim";
			
			GameObject obj = (GameObject)Resources.Load(path, typeof(GameObject));
			if(obj != null)
			{
				animation.AddClip(obj.animation[nameanim].clip, nameanim);
				extAnims.Add(nameanim);
				animation[nameanim].speed = speed;
			}else
			{
				Debug.LogWarning("Animation " + path + " not found!");
				return;
			}
		}
		
		// _currentAnim is set after the fade; Update uses it for the return-to-idle check.
		CrossFade(nameanim, blendtime, PlayMode.StopAll);
		_currentAnim = nameanim;
	}
	
	/// <summary>
	/// Cleans all external animations.
	/// </summary>
	public void CleanAllExternalAnimations()
	{
		// Cleanup is deferred; Update performs it once idle has played long enough.
		_cleanUnusedAnimations = true;
	}
	
	/// <summary>
	/// Pauses the animation.
	/// </summary>
	public void PauseAnimation()
	{
		// Stops every state on the component rather than freezing it at its current time.
		animation.Stop();
	}
	
	/// <summary>
	/// Gets the animation count.
	/// </summary>
	/// <returns>The animation count.</returns>
	public int GetManualAnimationCount()
	{
		return manualAnims.Count;
	}
	
	/// <summary>
	/// Gets the manual animation information.
	/// </summary>
	/// <returns>The manual animation.</returns>
	/// <param name="index">Index.</param>
	public AnimManual GetManualAnimation(int index)
	{
		// An index past the end returns null instead of throwing.
		if(index < manualAnims.Count)
		{
			return (AnimManual)manualAnims[index];
		}
		
		return null;
	}
	
	/// <summary>
	/// Example: A starts at 0 with blend 1 and B starts at 3 with blend 0.5. A blends in over 0–1
	/// and out over 3–3.5. B blends in over 3–3.5 and never blends out.
	/// </summary>
	private void CalculateAnimationBounds()
	{
		for(int i = 0; i < manualAnims.Count-1; i++)
		{
			manualAnims[i].t_init_blendIn = manualAnims[i].startTime;
			manualAnims[i].t_end_blendIn = manualAnims[i].startTime + manualAnims[i].blendtime;
			manualAnims[i].t_init_blendOut = manualAnims[i+1].startTime;
			manualAnims[i].t_end_blendOut  = manualAnims[i+1].startTime + manualAnims[i+1].blendtime;
		}
		
		int last = manualAnims.Count-1;
		if(last >= 0)
		{
			manualAnims[last].t_init_blendIn = manualAnims[last].startTime;
			manualAnims[last].t_end_blendIn = manualAnims[last].startTime + manualAnims[last].blendtime;
			// Far-future sentinel so the last entry never blends out.
			manualAnims[last].t_init_blendOut = 1000000;
			manualAnims[last].t_end_blendOut = 1000000;
		}
		
		if(manualAnims.Count > 0)
		{
			_currentAnimManual = manualAnims[0].nameanim;
		}
	}
	
	/// <summary>
	/// Adds the animation at time. Can use start time='0'
	/// </summary>
	/// <param name="t_start">T_start.</param>
	/// <param name="nameanim">Nameanim.</param>
	/// <param name="blendtime">Blendtime.</param>
	/// <param name="speed">Speed.</param>
	public int AddAnimationAtTime(float t_start, string nameanim, float blendtime, float speed)
	{
		bool insert = false;
		AnimManual anim = new AnimManual();
		anim.nameanim = nameanim;
		anim.startTime = t_start;
		anim.blendtime = blendtime;
		anim.speed = speed;
		// The clip must already be on the component, since its length is read here.
		anim.len = animation[nameanim].length/speed;
		anim._ID = _counterManualAnim;//unique counter
		_counterManualAnim++;
		
		//Not repeat animations from the same interval, more optimal, but not work with combined animations
		for(int i = 0; i < manualAnims.Count; i++)
		{
			if(t_start <= manualAnims[i].startTime)
			{
				if(nameanim == manualAnims[i].nameanim)
				{
					manualAnims[i].startTime = t_start;//start change to last match
					anim._ID = manualAnims[i]._ID;
				}else
				{
					if(i > 0)
					{
						if(manualAnims[(i-1)].nameanim != nameanim)
						{
							manualAnims.Insert(i, anim);
						}else
						{
							anim._ID = manualAnims[(i-1)]._ID;
						}
					}else
					{
						manualAnims.Insert(i, anim);
					}
				}

				insert = true;
				break;
			}
		}
		// A start after every entry appends, unless the last entry already has the same clip.
		if(!insert)
		{
			if(manualAnims.Count > 0)
			{
				if(manualAnims[(manualAnims.Count-1)].nameanim != nameanim)
				{
					manualAnims.Add(anim);
				}else
				{
					anim._ID = manualAnims[(manualAnims.Count-1)]._ID;
				}
			}else
			{
				manualAnims.Add(anim);
			}
		}
		
		// Recomputed after every add, since neighbours' blend-out windows depend on the new order.
		CalculateAnimationBounds();
		
		return(anim._ID);
	}
	
	/// <summary>
	/// Removes the manual animation.
	/// </summary>
	/// <param name="_ID">_ID.</param>
	public void RemoveManualAnimation(int _ID)
	{
		// Removes only the first entry with the ID and recomputes the bounds of the rest.
		for(int i = 0; i < manualAnims.Count; i++)
		{
			if(manualAnims[i]._ID == _ID)
			{
				manualAnims.Remove(manualAnims[i]);
				CalculateAnimationBounds();
				break;
			}
		}
	}
	
	/// <summary>
	/// Cleans the manual animations.
	/// </summary>
	public void CleanManualAnimations()
	{
		manualAnims.Clear();
		// IDs restart at 0 after a clear.
		_counterManualAnim = 0;
	}
	
	/// <summary>
	/// Switchs to manual.
	/// </summary>
	public void SwitchToManual()
	{
		// Does nothing until the timeline has at least one entry, because _currentAnimManual is
		// empty until then.
		if(_currentAnimManual != String.Empty)
		{
			CrossFade(_currentAnimManual, 0.5f, PlayMode.StopAll);
			MANUAL = true;
		}
	}
	
	/// <summary>
	/// Switchs to auto.
	/// </summary>
	public void SwitchToAuto()
	{
		CrossFade(IdleAnim, blendTimeIdle, PlayMode.StopAll);
		MANUAL = false;
	}
	
	/// <summary>
	/// Plaies the animation at time.
	/// </summary>
	/// <param name="t">T.</param>
	public void PlayAnimationAtTime(float t)
	{
		// Each entry gets a clip time and a weight for time t. Example: start 2, blend 1, len 4,
		// speed 1, next entry at 6 with blend 1. At t=2.5 the time is 0.5 and the weight 0.5
		// (blend-in). At t=6.5 the time wraps to 0.5 and the weight is 1 − 0.5/1 = 0.5
		// (blend-out).
		if(MANUAL == true) 
		{
			float totalBlend = 0.0f;
			float clampT = 0.0f;
			
			for(int i = 0; i < manualAnims.Count; i++)
			{
				manualAnims[i].isActive = false;
				
				//Under or outside range of manual animations
				if(t < manualAnims[i].t_init_blendIn)//under
				{
					manualAnims[i].currentTime = 0;
					manualAnims[i].currentBlend = 0;
				}else if(t > manualAnims[i].t_end_blendOut)//After
				{
					// After its window the entry is parked at its clip's end with zero weight.
					manualAnims[i].currentTime = manualAnims[i].len * manualAnims[i].speed;
					manualAnims[i].currentBlend = 0;
				}else
				{
					manualAnims[i].isActive = true;
					
					//Current clamp time
					clampT = t-manualAnims[i].t_init_blendIn;
					// Wraps elapsed time to one play length: 4.5 with len 4 gives 4.5 − 1·4 = 0.5.
					clampT = clampT - (int)(clampT/manualAnims[i].len)*manualAnims[i].len;/// control solo para una repetición del anim
					// Real seconds are scaled by speed into clip seconds.
					manualAnims[i].currentTime = clampT * manualAnims[i].speed;//velocidad de la anim
					
					//Blendin
					if(t < manualAnims[i].t_end_blendIn)
					{
						totalBlend = manualAnims[i].t_end_blendIn - manualAnims[i].t_init_blendIn;
						manualAnims[i].currentBlend = clampT / totalBlend;
					}else if(t > manualAnims[i].t_init_blendOut)//Blendout
					{
						clampT = t - manualAnims[i].t_init_blendOut;
						totalBlend = manualAnims[i].t_end_blendOut - manualAnims[i].t_init_blendOut;
						manualAnims[i].currentBlend = 1.0f - clampT / totalBlend;
					}else//Blend on time
					{
						manualAnims[i].currentBlend = 1;
					}
				}

				if(manualAnims[i].isActive == true)
				{
					// Active entries share layer 0 so they mix by the weights set here.
					animation[manualAnims[i].nameanim].layer = 0;
					
					animation[manualAnims[i].nameanim].time = manualAnims[i].currentTime;
					animation[manualAnims[i].nameanim].weight = manualAnims[i].currentBlend;
					animation[manualAnims[i].nameanim].enabled = true;
					
					_currentAnimManual = manualAnims[i].nameanim;
				}
				
				// States left at zero weight are disabled so they contribute nothing.
				foreach(AnimationState state in animation)
				{
					if(state.weight == 0.0f)
					{
						state.enabled = false;
					}
				}
			}
		}
	}
	
	// Update is called once per frame
	public void Update()
	{
		// Nothing runs until Init has finished.
		if(InitOK == true)
		{
			dirChar = gameObject.transform.rotation * Vector3.forward;
			
			//Check if animation has ended, then return idle
			if(!MANUAL && animation.isPlaying)
			{
				// A once-only clip starts fading to idle blendTimeIdle seconds before it ends, so
				// the fade finishes with the clip: length 3 and blend 1 start the fade at 2
				// seconds.
				if(_currentAnim != string.Empty && animation[_currentAnim].wrapMode == WrapMode.Once &&
				   animation[_currentAnim].time > (animation[_currentAnim].length - blendTimeIdle))  
				{
					animation[IdleAnim].speed = speedIdle;
					CrossFade(IdleAnim, blendTimeIdle, PlayMode.StopAll);
					EnableLookAt = _lookAtEnable;
					_currentAnim = IdleAnim;
				}
				
				//Clear animations if in idle
				if(_cleanUnusedAnimations == true && _currentAnim == IdleAnim)
				{
					if(_idleIsExternal == true)//Cant clean if idle is a external animation
					{
						Debug.LogWarning("Can't clean external animation because idle is external");
						_cleanUnusedAnimations = false;
					}else
					{
						// Waits until idle has played blendTimeIdle plus 0.5 seconds, so the
						// faded-out external clips are no longer in use before removal.
						if(animation[IdleAnim].time > (blendTimeIdle + 0.5f))
						{
							for(int i = 0; i < extAnims.Count; i++)
							{
								animation.RemoveClip(extAnims[i]);
							}
							extAnims.Clear();
							
							// Lets Unity release the clip assets that are no longer referenced.
							Resources.UnloadUnusedAssets();
							_cleanUnusedAnimations = false;
						}
					}
				}
			}
			
			
			//Control for others anims
			if(animation.isPlaying)
			{
				// For each event whose clip is playing with weight above 0.5, it fires when the
				// wrapped clip time crosses the event time between frames. With an event at 1.0, a
				// previous time of 0.96 and a current time of 1.02, it fires once.
				float clampT = 0.0f;
				if(animationEvents != null)
				{
					for(int i = 0; i < animationEvents.Length; i++)
					{
						if(animation[animationEvents[i].nameanim] == null)
						{
							continue;
						}
						
						//Clump just one repetition time
						float len = animation[animationEvents[i].nameanim].length;
						clampT = animation[animationEvents[i].nameanim].time;
						clampT = clampT - (int)(clampT/len)*len;
						
						if(animation.IsPlaying(animationEvents[i].nameanim) == true && 
						   animation[animationEvents[i].nameanim].weight > 0.5f)
						{
							//Esta manera de control entrega en ocaciones un resultado mal en el evento, ejecutandolo dos o mas veces seguidas
							//porque la animación siempre llega a la cuadro del evento, pero al volver a ejecutarse, el tiempo final es casi igual al inicial
							if(_lastTime[i] <= times[i] && clampT >= times[i])
							{
								//Action
								if(animationEvents[i].Action == ANIM_ACTION.SOUND)
								{
									if(animationEvents[i].audio != null)
									{
										// defaultSound picks the variant in the event's clip
										// array; an out-of-range value falls back to entry 0.
										if(defaultSound < animationEvents[i].audio.Length) 
										{
											fx_audio.clip = animationEvents[i].audio[defaultSound];
											fx_audio.Play();
										}else
										{
											fx_audio.clip = animationEvents[i].audio[0];
											fx_audio.Play();
										}
									}
								}else
								{
									//Interaction with objects
									if(animationEvents[i].objInteraction != string.Empty)
									{
										// The event's own object name wins; otherwise the
										// component-wide objInteraction name is searched.
										obj = GameObject.Find(animationEvents[i].objInteraction);
									}else
									{
										obj = GameObject.Find(objInteraction);
									}
									
									switch(animationEvents[i].Action)
									{
									case ANIM_ACTION.PICK_ITEM:
										if(obj != null)
										{
											// Picking up either removes the rigidbody (physics
											// events) or makes it kinematic, then parents the
											// object to the event's bone or the default Bone at
											// the bind offset.
											if(animationEvents[i].applyPhysicsToObj == true)
											{
												if(obj.rigidbody != null)
												{
													DestroyObject(obj.rigidbody);
												}
											}
											
											if(obj.rigidbody != null)
												obj.rigidbody.isKinematic = true;
											
											if(animationEvents[i].Bone != null)
											{
												obj.transform.parent = animationEvents[i].Bone;
											}else
											{
												obj.transform.parent = Bone;
											}
											obj.transform.localPosition = animationEvents[i].BindPos;
											obj.transform.localRotation = Quaternion.Euler(animationEvents[i].BindRot);
										}
										break;
										
									case ANIM_ACTION.DROP_ITEM:
										if(obj != null)
										{
											// Dropping adds a rigidbody if physics is requested,
											// makes it dynamic and detaches it so it falls freely.
											if(animationEvents[i].applyPhysicsToObj == true)
											{
												if(obj.rigidbody == null)
												{
													obj.AddComponent<Rigidbody>();
												}
											}
											
											if(obj.rigidbody != null)
												obj.rigidbody.isKinematic = false;
											
											obj.transform.parent = null;	
										}
										break;
									case ANIM_ACTION.MESSAGE:
										// MESSAGE looks up the target object and a component by
										// type name, then calls SendMessage with the optional
										// string parameter.
										GameObject target = GameObject.Find(animationEvents[i].messageGameObjectTargetName);
										if (target != null)
										{
											Component aComponent = target.GetComponent(animationEvents[i].messageGameObjectComponentName);
											if (aComponent != null)
											{
												if(String.IsNullOrEmpty(animationEvents[i].messageGameObjectParameter))
												{
													aComponent.SendMessage(animationEvents[i].messageGameObjectString);
												}else
												{
													aComponent.SendMessage(animationEvents[i].messageGameObjectString, animationEvents[i].messageGameObjectParameter);
												}
											}
										}
										break;
									}
								}
							}
						}
						
						// Stored on every frame, not only when firing, so the next crossing test
						// compares against the latest time.
						_lastTime[i] = clampT;
					}
				}
			}
			
			//AutoLook
			if(autoLook == true)
			{
				// Picks the nearest registered item whose squared distance lies strictly between
				// near² and far². With defaults 0 and 100, an item 5 units away (25) qualifies and
				// one 120 away (14400) does not.
				float minHypotenuse = Mathf.Infinity;
				float testHypotenuse = 0.0f;
				float maxDistance = farDistAutoLook * farDistAutoLook;
				float minDistance = nearDistAutoLook * nearDistAutoLook;
				Vector3 difVector = Vector3.zero;
				int id = -1;
				
				for(int i = 0; i < autolookGameObjects.Count; i++)
				{
					difVector = (autolookGameObjects[i].position - transform.position);
					testHypotenuse = Vector3.SqrMagnitude(difVector);
					
					if(minHypotenuse > testHypotenuse && testHypotenuse < maxDistance && testHypotenuse > minDistance)
					{
						minHypotenuse = testHypotenuse;
						
						if(minHypotenuse < maxDistance && minHypotenuse > minDistance)
						{
							id = i; 
						}
					}
				}
				
				//Switch lookAt interpolation if target is changed
				if(id != -1)
				{
					target = autolookGameObjects[id];
				}else
				{
					target = null;
				}
				
				// A target change resets both blend steps from the current neck pose, so
				// LateUpdate eases to the new target instead of snapping.
				if(_last_id_Target != id)
				{
					lastNeckRot1 = neck_skeleton.transform.rotation;
					lastNeckRot2 = neck_skeleton.transform.rotation;
					
					_stepLookAt1 = 0.0f;
					_stepLookAt2 = 1.0f;
				}
				
				_last_id_Target = id;
			}
			
			
			//PauseAnim
			if(pauseAnimations != null && EnablePauseAnim)
			{
				//Control for play pause anim
				if(animation[IdleAnim].weight == 1.0f)
				{
					_timerPause += Time.deltaTime;
					if(_timerPause > _timeNextPause)
					{
						_timeNextPause = UnityEngine.Random.Range(minTime, maxTime);
						_timerPause = 0.0f;
						
						PlayPauseAnimation();
					}
				}else //Restart next pause counter
				{
					// Any blend away from idle restarts the countdown and clears the pending
					// directional choice.
					_timerPause = 0.0f;
					_nextPauseAnim = string.Empty;
				}
			}
		}
	}
	
	/// <summary>
	/// Adds the automatic look items. Manages a list of objects with point tag, to which the character will turn (if it is within range). 
	/// They can be searched by name & parent name
	/// </summary>
	/// <param name="nameObj">Name object.</param>
	public void AddAutoLookItems(string nameObj, string nameParent = "")
	{
		// The object is resolved by name, or as a descendant of a named parent. Auto-look turns on
		// even when nothing was found.
		Transform target = null;
		
		if(nameParent != string.Empty)
		{
			if(GameObject.Find(nameParent) != null)
			{
				target = GameObjectUtils.GetChildsByNameRecursive(nameObj, GameObject.Find(nameParent).transform);
			}
		}else
		{
			GameObject obj = GameObject.Find(nameObj);
			if(obj)
			{
				target = obj.transform;
			}
		}
		
		if(target)
		{
			autolookGameObjects.Add(target);
		}
		
		autoLook = true;
	}
	
	/// <summary>
	/// Clears the automatic look items.
	/// </summary>
	public void ClearAutoLookItems()
	{
		// Clearing the target lets LateUpdate ease the neck back toward the animated pose.
		autoLook = false;
		autolookGameObjects.Clear();
		target = null;
	}
	
	/// <summary>
	/// Switchs the look to target.
	/// </summary>
	/// <param name="nameObj">Name object.</param>
	public void SwitchLookToTarget(string nameObj, string nameParent = "")
	{
		// Sets a fixed target and turns auto-look off so Update does not overwrite it. An
		// unresolved name keeps the previous target.
		Transform target = null;
		
		if(nameParent != string.Empty)
		{
			if(GameObject.Find(nameParent) != null)
			{
				target = GameObjectUtils.GetChildsByNameRecursive(nameObj, GameObject.Find(nameParent).transform);
			}
		}else
		{
			GameObject obj = GameObject.Find(nameObj);
			if(obj != null)
			{
				target = obj.transform;
			}
		}
		
		if(target != null)
		{
			this.target = target;
		}
		
		// Blends restart from the current neck pose so the change is eased.
		lastNeckRot1 = neck_skeleton.transform.rotation;
		lastNeckRot2 = neck_skeleton.transform.rotation;
		_stepLookAt1 = 0.0f;
		_stepLookAt2 = 1.0f;
		
		autoLook = false;
	}
	
	/// <summary>
	/// Switchs the look to auto.
	/// </summary>
	public void SwitchLookToAuto()
	{
		// Turning auto-look on makes Update choose the nearest item from the next frame.
		lastNeckRot1 = neck_skeleton.transform.rotation;
		lastNeckRot2 = neck_skeleton.transform.rotation;
		_stepLookAt1 = 0.0f;
		_stepLookAt2 = 1.0f;
		
		autoLook = true;
	}
	
	/// <summary>
	/// Lates the update.
	/// </summary>
	void LateUpdate() 
	{ 
		// Runs after animation has posed the skeleton, so the neck rotation written here overrides
		// the animated one for this frame.
		if(target != null && neck_skeleton != null)
		{
			//================================NEW VERSION WITH CONSTRAINED ANGLES AND BLENDS=================================================
			target_dir = (target.position - neck_skeleton.transform.position);
			// Angle between the target direction and world up, checked against the up and down
			// limits.
			float hip_angle = Vector3.Angle(target_dir, Vector3.up);
			float rotAngle = Vector3.Angle(dirChar, target_dir); 
			
			//Check dir of rotation front the target
			if(Vector3.Dot(dirChar, target_dir) > 0.0f) 
			{
				rotAngle = -rotAngle;
			}
			
			if(rotAngle < 0.0f && rotAngle > -maxLookAtAngle &&
			   hip_angle > maxLookAtAngleUp && hip_angle < maxLookAtAngleDown &&
				EnableLookAt == true)
			{
				// Counts from 1 down to 0 at speedblendEndLookAt per second: at the default 3, the
				// neck fully faces the target after about 0.33 seconds.
				_stepLookAt2 -= speedblendEndLookAt * Time.deltaTime;
				if(_stepLookAt2 < 0)
				{
					_stepLookAt2 = 0;
				}
				
				target_dir = Vector3.Normalize(target_dir);
				Quaternion startRot = Quaternion.LookRotation(target_dir) * startNeckRot;
				// Step 1 keeps the pose held when look-at engaged; step 0 is the aimed rotation.
				neck_skeleton.transform.rotation = Quaternion.Lerp(startRot, lastNeckRot2, _stepLookAt2);
				
				// Recorded so a later release blends away from the last aimed pose.
				lastNeckRot1 = neck_skeleton.transform.rotation;
				_stepLookAt1 = 0.0f;
			}else
			{
				// Release blends from the last aimed pose back to the animated pose at
				// speedblendInitLookAt per second; at the default 2 this takes 0.5 seconds.
				_stepLookAt1 += speedblendInitLookAt * Time.deltaTime;
				if(_stepLookAt1 > 1)
				{
					_stepLookAt1 = 1;
				}
				neck_skeleton.transform.rotation = Quaternion.Slerp(lastNeckRot1, neck_skeleton.transform.rotation, _stepLookAt1);
				
				_stepLookAt2 = 1.0f;
				lastNeckRot2 = neck_skeleton.transform.rotation;
			}
			//==============================================================
			
		}else if(neck_skeleton != null) //Interpolate for the start rotation
		{
			// Without a target the neck eases back from the last aimed pose in the same way.
			_stepLookAt1 += speedblendInitLookAt * Time.deltaTime;
			if(_stepLookAt1 > 1)
			{
				_stepLookAt1 = 1;
			}
			neck_skeleton.transform.rotation = Quaternion.Lerp(lastNeckRot1, neck_skeleton.transform.rotation, _stepLookAt1);
			
			_stepLookAt2 = 1.0f;
			lastNeckRot2 = neck_skeleton.transform.rotation;
		}
	}
}
