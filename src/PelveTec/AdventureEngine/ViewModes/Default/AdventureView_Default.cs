/*
 * Drives the default adventure view. It runs a state machine for the view (navigation, pause, item
 * zoom, mini-game and others), builds the view of each new scene when the logic's current scene
 * changes, and turns pointer clicks into move commands. A scene change may wait behind an
 * interstitial ad, and the new scene is recorded only when its view is built. Spoken lines play on
 * one shared talk-source object that is reused and destroyed with the view, while sound effects
 * play at the main camera's position. Every state change records the type of the state being left,
 * and Talk reads that to tell whether a mini-game was active.
 */
using UnityEngine;
using System;

using PelveTec;
using PelveTec.States;
using PelveTec.Processes;
using PelveTec.Accessibiliy;

using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine.ViewModes.Default.View;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureView_Default : AdventureView
	{	
		// States related
		protected AdventureCharacterLogic _lastControlledCharacter;
		/// <summary>
		/// Scene logic whose view was last built. UpdateScene compares against it. It is set only
		/// in LoadNewScene and cleared by ResetLastScene.
		/// </summary>
		protected AdventureSceneLogic _lastViewedSceneLogic;
		protected AdventureSceneView _lastViewedSceneView;
		
		/// <summary>
		/// Created on demand by AudioTalk under the name "_AUDIOTALKSOURCE" and reused for every
		/// line; Destroy removes it with the view.
		/// </summary>
		private GameObject audioTalkSource;
		
		public override IAdventureViewSelectionManager selectionManager {
			get { return AdventureViewSelectionManager.Self; }
		}
		
		public override void Initialize ()
		{
			base.Initialize ();
			
			this.ChangeState<AdventureView_Default_State_Navigation>();
			
		}
		
		public override void Update ()
		{
			base.Update ();
			
			// The current-state check forces the pause state once, instead of re-entering it on
			// every frame of the pause.
			if(AdventureMainState_Game.paused)
			{
				if(!(StateManager.Current is AdventureView_Default_State_Pause))
				{
					this.ChangeState<AdventureView_Default_State_Pause>();
				}
			}
		}
		
		public override void Destroy ()
		{
			base.Destroy ();
			
			// The camera manager singleton is torn down with the view, and the next read of
			// CameraManager.Self builds a fresh one.
			CameraManager.Self.Destroy();
			
			GameObject musicGO = GameObject.Find(ResourcesManager.MUSIC_GAMEOBJECTNAME);
			if(musicGO != null) GameObject.Destroy(musicGO);
			if(audioTalkSource!=null) GameObject.Destroy(audioTalkSource);
		}
		
		// STATE METHODS
		public T ChangeState<T>() where T : AdventureViewState
		{
			// When no state is active yet, navigation is recorded as the previous state, so the
			// first state ever entered reports Navigation.
			Type previousType = typeof(AdventureView_Default_State_Navigation);
			if(StateManager.Current != null)
				previousType = ((AdventureViewState)StateManager.Current).GetType();
			
			T state = StateManager.Change<T>() as T;
			state.previousStateType = previousType;
			return state;
		}
		
		/// <summary>
		/// Non-generic twin of ChangeState&lt;T&gt;, for a state type only known at run time, such
		/// as a stored previousStateType.
		/// </summary>
		public AdventureViewState ChangeState(Type type)
		{
			Type previousType = typeof(AdventureView_Default_State_Navigation);
			if(StateManager.Current != null)
				previousType = ((AdventureViewState)StateManager.Current).GetType();
			
			AdventureViewState state = StateManager.Change(type) as AdventureViewState;
			state.previousStateType = previousType;
			return state;
		}
		
	    // LOGIC TO VIEW UPDATES
	    public override void UpdateCharacter()
	    {
	        base.UpdateCharacter();
			
			// Only the reference is tracked; nothing else in this class reacts to the change.
			if(_lastControlledCharacter != AdventureLogicUtils.Self.currentCharacterElement)
			{
				_lastControlledCharacter = AdventureLogicUtils.Self.currentCharacterElement;
			}
	    }
		
	    public override void UpdateScene()
	    {
	        base.UpdateScene();
	        
	        AdventureSceneLogic actualSceneLogic = AdventureLogicUtils.Self.currentSceneElement;
	        
	        // IF THE SCENE HAS CHANGED FROM WHERE WE WERE
	        if(_lastViewedSceneLogic != actualSceneLogic)
	        {
				// Before the new view is built, the last view of the other kind is removed:
				// entering a mini-game destroys the last scene view, and entering a scene destroys
				// the last mini-game view.
				if(actualSceneLogic is AdventureMiniGameLogic)
				{
					AdventureSceneView.DestroyLast();
				}else
				if(actualSceneLogic is AdventureSceneLogic)
				{
		        	AdventureMiniGameView.DestroyLast();
				}
	        	
				PreLoadNewScene(actualSceneLogic);
	        }
	    }
		
		public void PreLoadNewScene(AdventureSceneLogic currentScene)
		{
			// Interstitial Ad
			if(AdventureAd.Self.IsInterstitialEnabled() && !(currentScene is AdventureMiniGameLogic))
			{
				try
				{
					AdventureAd.Self.BeginInterstitial(); // prepare interstitial ad
					
					AdventureAd.Self.OnCloseInterstitial += delegate()
					{
						LoadNewScene(currentScene);
						AdventureAd.Self.EndInterstitial();
					};
				}
				catch(Exception)
				{
					LoadNewScene(currentScene);
				}
			}else{
				LoadNewScene(currentScene);
			}
		}
		
		public void LoadNewScene(AdventureSceneLogic currentScene)
		{
			// WE CREATE THE CORRESPONDING SCENE VIEW
        	_lastViewedSceneView = CreateElementViewFromLogic(currentScene) as AdventureSceneView;
        	_lastViewedSceneLogic = currentScene;
		}
		
		// UPON CREATION OF THE VIEW ELEMENT, IF THE LOGIC ELEMENT IS A MINIGAME WE CREATE A DIFFERENT VIEW FROM ADVENTURE DEFAULT VIEW
		public AdventureElementView CreateElementViewFromLogic(AdventureElementLogic logicElement)
		{
			// The view class comes from the logic element. If none is found, a warning is logged
			// and null is returned, so LoadNewScene records a null scene view.
			Type implementationClass = GetViewImplementationClassOfLogicElement(logicElement);
            
            if(implementationClass==null) { Debug.LogWarning(logicElement + " can't find its viewclass"); return null; }
            
            // Creating the view by reflection needs a public parameterless constructor. The logic
            // is assigned before Initialize so that Initialize can read it.
            AdventureElementView element = Activator.CreateInstance(implementationClass) as AdventureElementView;
            element.logic = logicElement;
			
			element.Initialize();
			
            return element;
		}
		
		public void CommonPickOnScene()
		{
			// Any open action menu is closed before the click is handled.
			Adventure.current.ui.DestroyGUIActions();
			
			RaycastHit hit;
			Ray screenPointerRay = Camera.main.ScreenPointToRay (Input.mousePosition);
			
			if(Physics.Raycast (screenPointerRay, out hit))
			{
				Debug.Log(hit.point);
				
				Vector3 hitPos = hit.point;
				NavMeshHit navMeshHit;
				// Looks within 3 units of the hit (area mask 1) for the nearest point on the
				// navigation mesh, so the move target lies on walkable ground rather than on the
				// clicked surface.
				if(NavMesh.SamplePosition(hitPos, out navMeshHit, 3F,1))
				{
					Vector3 cPos = navMeshHit.position;
					
					AdventureCommandManagerView.AddMoveToPoint (AdventureLogicUtils.Self.currentCharacterElement, cPos);
				}
			}
			
			// The view returns to navigation whether or not the ray hit anything.
			this.ChangeState<AdventureView_Default_State_Navigation>();
		}
		
		public override void ManageMousePointerOut ()
		{
			// Reacts only in the navigation or mini-game states, and only with PC input.
			if( (StateManager.Current is AdventureView_Default_State_Navigation) ||
				(StateManager.Current is AdventureView_Default_State_MiniGame) )
			{
				if(Adventure.current.ui.inputManager is InputManagerPC)
				{
					((InputManagerPC)Adventure.current.ui.inputManager).overSomething = false;
					
					// A 0.1-second linear ease acts as a timer. If the pointer has moved onto
					// something else before the ease ends, focus is kept. Otherwise the pointer
					// graphic is reset and accessibility focus is cleared, so moving straight from
					// one hotspot to the next does not drop focus in between.
					Easing.easeFloat(0,1,0.1f,EasingType.Linear)
						.setOnEasingComplete(
							delegate()
							{
								if( ((InputManagerPC)Adventure.current.ui.inputManager).overSomething ) return;
								
								if(AccessibilityManager.Self.GetFocus() != null)
								{
									GUIMousePointer.Self.Out();
									AccessibilityManager.Self.SetFocus(null);
								}
							}
						);
				}
			}
		}
		
		public override void Talk(AdventureElementLogic elementTalker, string textID, string audioID)
		{
			// Ends a line that is still playing by destroying the shared talk source, found by its
			// name.
			GameObject.Destroy(GameObject.Find("_AUDIOTALKSOURCE"));
			
			// Characters speak through their own view. Any other talker speaks only when a
			// mini-game state is current or was the state last left, and only if the current
			// mini-game is an InteractiveBackGround, which is given its own stop handler.
			if(elementTalker.view is IAdventureCharacterView)
			{
				IAdventureCharacterView characterTalker = (IAdventureCharacterView)elementTalker.view;
				if(characterTalker!=null) characterTalker.Talk(textID, audioID);
			}
			else
			{
				if(StateManager.Current is AdventureView_Default_State_MiniGame
				|| ((AdventureView_Default_State)StateManager.Current).previousStateType == typeof(AdventureView_Default_State_MiniGame))
				{
					if(AdventureMiniGameView.currentMinigame != null && AdventureMiniGameView.currentMinigame is InteractiveBackGround)
					{
						((InteractiveBackGround)AdventureMiniGameView.currentMinigame).Talk(textID, audioID, ((InteractiveBackGround)AdventureMiniGameView.currentMinigame).hStopTalk);
					}
				}
			}
		}

		public override float AudioTalk(AdventureElementLogic elementTalker, string textID, string audioID)
		{
			// Returns the clip length in seconds, or 0 when nothing plays. While the view is in
			// the Talk state it returns 0 without playing anything.
			if(StateManager.Current is AdventureView_Default_State_Talk)
			{
				return 0;
			}
		
			// Clips are looked up by the talker's PrefabName variable plus the audio ID; an unset
			// variable gives an empty prefab name.
			string prefabName = elementTalker.variables.GetString("PrefabName", string.Empty);
		
			AudioClip audioClip = ResourcesManager.Self.LoadDubbingAudioClip(prefabName, audioID);
		
			if(audioClip == null)
			{
				// If the audioID is missing, we load the audio associated to the first subtitle
				int cTextID;
				// Fallback path: a numeric textID, such as "42", loads the audio tied to that text
				// in the current language. A non-numeric textID skips this and returns 0 below.
				if(int.TryParse(textID, out cTextID)) audioClip = ResourcesManager.Self.LoadDubbingAudioClip(prefabName, ResourcesManager.Self.GetAudioFromTextID(LanguageModes.GetTextLangID(), cTextID));
			}
		
			if(audioClip == null) return 0;
		
			if(audioTalkSource==null)
			{
				audioTalkSource = new GameObject("_AUDIOTALKSOURCE");
			}
			AudioSource audioSource = audioTalkSource.GetComponent<AudioSource>();
			if(audioSource==null) audioSource = audioTalkSource.AddComponent<AudioSource>();
		
			// Stopping before the clip is swapped cuts off the previous line, so only one line
			// plays on this source at a time.
			audioSource.Stop();
			audioSource.volume = ResourcesManager.Self.sfxVolume;
			audioSource.clip = audioClip;
			audioSource.Play();
		
			return audioClip.length;
		}
		
		// We get the position (only if they exist) of the item and we apply it to the new object
		public void AddPrefabOnGameObject(string prefabName, string gameObjectName)
		{
			GameObject prefabGameObject = ResourcesManager.Self.GetGameObjectFromCustomPrefab(prefabName);
			if(prefabGameObject==null) return;
			
			GameObject place = GameObject.Find(gameObjectName);
			if(place==null) return;
			
			prefabGameObject.transform.position = place.transform.position;
		}

		public void PlaySfx(string sfxName)
		{
			// Loads the clip from "Sfx/" plus the name and plays it at the main camera's position
			// with the sfx volume.
			AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/"+sfxName), Camera.main.transform.position, ResourcesManager.Self.sfxVolume);
		}

		public void PlaySfxWithDelay(string sfxName, string delayString)
		{
			// float.TryParse leaves 0 when the string does not parse, so a bad delay plays the
			// sound after a zero-length wait. "1.5" waits 1.5 seconds.
			float time = 0;
			float.TryParse(delayString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out time);

			// The 0-to-1 ease serves only as a timer for the delayed call.
			Easing.easeFloat(0,1,time,EasingType.Linear).setOnEasingComplete
			(
				delegate()
				{
					AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/"+sfxName), Camera.main.transform.position, ResourcesManager.Self.sfxVolume);
				}
			);

		}
		
		public void ZoomOnInventoryItem (AdventureElementLogic item, AdventureElementLogic talkerElement, string talkTextID, string talkAudioID)
		{
			// Inventory items are zoomed by their definition ID.
			ZoomOnGenericItem(item.Def.ID, talkerElement, talkTextID, talkAudioID);
		}
		
		public void ZoomOnGenericItem(string itemID, AdventureElementLogic talkerElement, string talkTextID, string talkAudioID, bool forceState = true)
		{
			if(forceState) this.ChangeState<AdventureView_Default_State_ItemZoom>();
			// A textID of "EMPTY" means the zoom comes with no spoken line.
			if(talkTextID != "EMPTY") Talk (talkerElement, talkTextID, talkAudioID);
			
			// In NoGfx mode the state still changes, but no zoom GUI is built.
			if(! AdventureConfig.NoGfxToggle) Adventure.current.ui.CreateGUIItemZoom(itemID);
		}
		
		public void ZoomOnGenericTexture(string textureItem, bool forceState = true)
		{
			if(forceState) this.ChangeState<AdventureView_Default_State_ItemZoom>();
			
			if(! AdventureConfig.NoGfxToggle) Adventure.current.ui.CreateGUIItemZoom(textureItem);
		}
		
		public void ResetLastScene()
		{
			// Clearing this makes the next UpdateScene see a scene change, so the current scene's
			// view is rebuilt and an ad may be offered again.
			_lastViewedSceneLogic = null;
		}

	}
}
