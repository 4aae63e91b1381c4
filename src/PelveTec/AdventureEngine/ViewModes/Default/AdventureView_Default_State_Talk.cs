/*
 * Dialog state that shows a talk GUI for a text ID and plays its dubbing. With a source object it
 * plays as lip-synced speech on that object's morph component; in a minigame with no source object
 * it plays through an audio source on the main camera. Callers set the static fields before the
 * state initializes. Update returns to the main state when lip sync ends or, after a lock time, on
 * a click or select key. Destroy removes the GUI and fires OnEnd after a short delay.
 */
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;
using System;
using PelveTec.Accessibiliy;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureView_Default_State_Talk : AdventureView_Default_State
	{
		/// <summary>
		/// Static inputs read by Initialize, so they must be assigned before the state starts and
		/// are shared across instances.
		/// </summary>
		public static string textID;
		public static string audioFile;
		public static UnityEngine.GameObject sourceGameObject;

		protected SkinnedMeshMorphManager _skinnedMeshComponent;
		protected UnityEngine.AudioClip _clip;

		public Adventure.GenericDelegateVOID OnEnd;

		/// <summary>
		/// Copied from timeLock in Initialize, so a later change to the static doesn't affect a
		/// running dialog; input before this many seconds is ignored.
		/// </summary>
		protected float myTimeLock = 1;

		public static float timeLock = 1;

		public override void Initialize()
		{
			base.Initialize();

			myTimeLock = timeLock;

			// -1 means no clip length was found; a clip sets it to its length minus 0.1 s, e.g.
			// 3.0 s gives 2.9 s.
			float duractionMax = -1;

			// Without a source object the name comes from the current character's PrefabName
			// variable, empty if unset.
			string modelName = sourceGameObject == null ? AdventureLogicUtils.Self.currentCharacterElement.variables.GetString("PrefabName", string.Empty) : sourceGameObject.name;

			// Sound and animations 
			_clip = ResourcesManager.Self.LoadDubbingAudioClip(modelName, audioFile);

			if (sourceGameObject != null)
			{
				// Skinned mesh component
				_skinnedMeshComponent = sourceGameObject.GetComponent<SkinnedMeshMorphManager>();

				UnityEngine.AudioClip clipTmp = ResourcesManager.Self.LoadDubbingAudioClip(sourceGameObject.name, audioFile);
				// If the named file is missing, the clip name is looked up from the numeric text
				// ID in the current text language; a non-numeric ID skips this fallback.
				if (clipTmp == null)
				{
					int iTextID = 0;

					if (Int32.TryParse(textID, out iTextID))
                    {
						clipTmp = ResourcesManager.Self.LoadDubbingAudioClip(sourceGameObject.name, ResourcesManager.Self.GetAudioFromTextID(LanguageModes.GetTextLangID(), iTextID));
					}
				}

				if (clipTmp != null)
				{
					duractionMax = clipTmp.length - 0.1f;
					if (_skinnedMeshComponent != null)
					{
						_skinnedMeshComponent.Talk(clipTmp);
					}
				}
			}
			else
			{
				if (AdventureMiniGameView.currentMinigame != null)
				{
					// Soundclip
					if (_clip == null)
					{
						int iTextID = 0;

						if (Int32.TryParse(textID, out iTextID))
						{
							_clip = ResourcesManager.Self.LoadDubbingAudioClip(modelName, ResourcesManager.Self.GetAudioFromTextID(LanguageModes.GetTextLangID(), iTextID));
						}
					}

					if (_clip != null)
					{
						// Soundclip
						UnityEngine.AudioSource _audioSourceComponent = UnityEngine.Camera.main.gameObject.GetComponent<UnityEngine.AudioSource>();
						if (_audioSourceComponent == null)
						{
							_audioSourceComponent = UnityEngine.Camera.main.gameObject.AddComponent<UnityEngine.AudioSource>();
						}

						// Stopping first cuts off any clip already playing on the camera's source
						// before the new one starts.
						_audioSourceComponent.Stop();
						_audioSourceComponent.volume = ResourcesManager.Self.sfxVolume;
						_audioSourceComponent.clip = _clip;
						_audioSourceComponent.Play();

						duractionMax = _clip.length - 0.1f;
					}
				}
			}

			// The 2 s default applies only when no clip was loaded; with no source object and no
			// minigame, a loaded _clip leaves the time at -1.
			if (_clip == null && duractionMax <= -1)
			{
				duractionMax = 2f;
			}
			GUITalk _guiTalk = Adventure.current.ui.CreateGUITalk() as GUITalk;
			_guiTalk.SetTime(duractionMax);
			_guiTalk.SetTextID(textID);

			// Hide cursors
			Adventure.current.ui.GetGUISelectedElement().Hide();
			GUIMousePointer.Self.SetActionIcon(null);
			GUIMousePointer.Self.SetMultipleActionIcon(false);
			GUIMousePointer.Self.Hide();
		}

		public override void Update()
		{
			base.Update();

			// _clip is loaded in both branches, but _skinnedMeshComponent exists only with a
			// source object, so only then does the end of lip sync close the dialog.
			if (_clip != null)
			{
				// Check if the current character stopped talking
				if (_skinnedMeshComponent != null)
				{
					if (!_skinnedMeshComponent.IsTalking())
					{
						CommonBackToMainState();
					}
				}

				// Check if return back state action was selected
				ClickBack();
			}
			else
			{
				// Check if return back state action was selected
				ClickBack();
			}

			// Also accepts the accessibility select keys, but this check is skipped when the
			// previous main state was the minigame, which leaves only ClickBack's mouse, Return
			// and Space.
			if (time > myTimeLock && _lastMainStateType != typeof(AdventureView_Default_State_MiniGame))
			{
				if (UnityEngine.Input.GetMouseButtonUp(0) || UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Return) || UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Space) || AccessibilityManager.currentKeyb.OnSelectKeys())
				{
					CommonBackToMainState();
				}
			}
		}

		protected void ClickBack()
		{
			if (time > myTimeLock)
			{
				if (UnityEngine.Input.GetMouseButtonUp(0) || UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Return) || UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Space))
				{
					CommonBackToMainState();
				}
			}
		}

		public override void Destroy()
		{
			if (_skinnedMeshComponent != null)
			{
				_skinnedMeshComponent.StopTalk();
			}

			Adventure.current.ui.GetGUISelectedElement().Show();
			Adventure.current.ui.DestroyGUITalk();

			// OnEnd is deferred until a 0.1 s ease from 0 to 1 completes, instead of being called
			// during this teardown.
			Easing.easeFloat(0f, 1f, 0.1f, EasingType.Linear).setOnEasingComplete(() =>
			{
				if (OnEnd != null)
				{
					OnEnd();
				}
			});

			base.Destroy();

			// Show cursors
			GUIMousePointer.Self.ShowOnlyPC();
		}

		/// <summary>
		/// Empty override; this state reads its input directly in Update.
		/// </summary>
		public override void ManageInput()
		{
        }
	}
}
