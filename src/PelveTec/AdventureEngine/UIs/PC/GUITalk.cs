/*
 * Shows spoken dialogue lines and subtitles over a bottom panel that all GUITalk instances share.
 * The static _container is built by the first instance that initializes while text is on, then
 * reused until EndGroup clears it. BeginGroup sets the group ID that names the container's GUI.
 * EndGroup destroys that GUI and the current talk, then resets the group. Create destroys the
 * previous talk, and that talk's exit animation only moves the container while no newer talk owns
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PelveTec.AdventureEngine;

namespace PelveTec.AdventureEngine.UIs.PC {
	public class GUITalk : GUIGadget, IGUI, IGUITalk {
		protected static GUITalk	 _lastGUITalk;
		protected string GUIID;
		/// <summary>
		/// Gives each talk a unique GUIID for its labels, such as GUITalkContainer0, then
		/// GUITalkContainer1.
		/// </summary>
		private static int GUIIDcounter = 0;
		public static EvilGuiPanel _container;
		
		
		public bool forceTextOn = false;
		protected float _time;
		
		public List<EvilGuiLabel> _textLabels = new List<EvilGuiLabel>();
		public List<EvilGuiLabel> _textSubtitles = new List<EvilGuiLabel>();
		public GUITalk() {}
	
		private static string _groupID = string.Empty;
		public static GUITalk current{ get { return _lastGUITalk;}}
		public static GUITalk Create() { DestroyCurrent(); _lastGUITalk = new GUITalk(); _lastGUITalk.Initialize(); return _lastGUITalk; }
		public static void DestroyCurrent() { if(_lastGUITalk != null) { _lastGUITalk.Destroy(); _lastGUITalk = null; }}
		public static void BeginGroup(string groupID) {
			_groupID = groupID;
		}
		public static void EndGroup() {
			EvilGui.instance().destroyGui(_groupID);
			_groupID = string.Empty;
			DestroyCurrent();
			_container = null;
		}
		
		public void Initialize() {
			GUIID = "GUITalkContainer"+(GUIIDcounter++);
			// Without BeginGroup, the first talk's GUIID becomes the group ID. Because it is
			// static, later talks keep using it until EndGroup.
			if(_groupID == string.Empty) {_groupID =GUIID;}
			
			if(_container == null && LanguageModes.isTextOn) {
				// The panel is 128 pixels high at Screen.height-256. It is created only when text
				// is on and no container exists.
				_container = EvilGuiPanel.create(_groupID+".TalkBlackpanelDown",0,Screen.height-256,Screen.width,128,null,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Left);
				_container.setSkin("TalkContainer");
				
				// INVERTITO z del transform perchè in alcune gui la prima materia con cutom queue rendeva in background al posto che in front
				Vector3 ls = _container.gameObject.transform.localScale;
				ls.z = -ls.z;
				_container.gameObject.transform.localScale = ls;
				
				
				
				
				
				// Fade In
				_container.renderer.material.color = new Color(1,1,1,0);
				_container.refresh();
				// Fades the alpha from 0 to 1 over 1 s. The null check covers EndGroup clearing
				// the container during the fade.
				Easing.easeFloat(0,1,1,EasingType.InCubic,"TalkBlackBarFadeIn").setOnEasingProgressFloat((es,val) =>  { 
					if(_container != null) {
						_container.renderer.material.color = new Color(1,1,1,val);
					}
				});
			}
		}
		public void Destroy() {
				// Slides the container from Screen.height-256 down to Screen.height+256 and fades
				// it out over 0.5 s. The guard means that once a newer talk exists, only that talk
				// moves the shared container.
				Easing.easeFloat(Screen.height - 256,Screen.height + 256, 0.5f, EasingType.OutElasticTiny).setOnEasingProgressFloat((es,val) =>  { 
						if(_container != null && (_lastGUITalk == null || _lastGUITalk == this)) {
							_container.y = (int)val; 
						}
				});
				Easing.easeFloat(1,0,0.5f,EasingType.Linear).setOnEasingProgressFloat((es,val) =>  { 
						if(_container != null && (_lastGUITalk == null || _lastGUITalk == this)) {
							_container.renderer.material.color = new Color(1,1,1,val);
						}
				}).setOnEasingComplete(() => {
						// This talk's own GUI is always destroyed, but the container reference is
						// cleared only if this talk still owns it.
						EvilGui.instance().destroyGui(GUIID);
						if(_lastGUITalk == null || _lastGUITalk == this) {
							_container =null;
						}
				});
			
			AdventureUIUtils.StandardTextFadeOut(_textLabels,GUIID);
			AdventureUIUtils.StandardTextFadeOut(_textSubtitles,GUIID);
		}		

		/// <summary>
		/// The value is passed to the label builders when SetTextID runs, so set it first.
		/// </summary>
		public void SetTime(float val) { _time = val;}
		public void SetTextID(string textID) {
			int idInt = -1;
			// A failed parse leaves 0. Only IDs above 0 are looked up as numbers; for example,
			// "42" uses 42, while "HELLO" or "0" uses a string lookup.
			int.TryParse(textID,out idInt);
			if(LanguageModes.isTextOn || forceTextOn) {
				string localizedText = idInt > 0 ? ResourcesManager.Self.GetText(LanguageModes.currentDialogueText.GetLangID(), idInt) : ResourcesManager.Self.GetText(LanguageModes.currentDialogueText.GetLangID(), textID); 
				string tText;
				// Missing text, or text marked as the empty sentence, falls back to showing the
				// raw ID.
				if(!string.IsNullOrEmpty( localizedText ) && localizedText.ToLower() != AdventureViewNames.EMPTYSENTENCE) {
					tText = localizedText;
				}
				else {
					tText = textID; 
				}
				
				
				// Labels are built only when a container exists, so forceTextOn alone shows
				// nothing if no container was created.
				if(_container != null) {
					// Check dislessia;
					
					if(MainMenuOptions.Self.GamePlay_Dislessia.selected == 1) {
						tText = tText.ToUpper();
						// Dyslexia mode shows the text uppercase and left-aligned.
						_textLabels = AdventureUIUtils.StandardFullWidthLabelMultilineBottomLeft(GUIID,new Vector3(0,Screen.height/2-20,_container.zorder+1),tText, _time);
					}
					else {
						_textLabels = AdventureUIUtils.StandardFullWidthLabelMultilineBottom(GUIID,new Vector3(0,Screen.height/2-20,_container.zorder+1),tText, _time);
					}
				}
			}
			
			if(LanguageModes.isSubtitlesOn) {
				// Subtitles use their own language, and they are skipped rather than falling back
				// to the ID.
				string sts = idInt > 0 ? ResourcesManager.Self.GetText(LanguageModes.currentSubtitles.GetLangID(), idInt) : ResourcesManager.Self.GetText(LanguageModes.currentSubtitles.GetLangID(), textID); 
			
				if(!string.IsNullOrEmpty(sts)&& sts.ToLower() != AdventureViewNames.EMPTYSENTENCE) {
					// Subtitles sit one level above the container, or at z 2 when there is no
					// container.
					_textSubtitles = AdventureUIUtils.StandardFullWidthLabelMultilineTop(GUIID,new Vector3(0,-Screen.height/2+48,(_container != null ? _container.zorder : 1)+1),sts, _time);
				}
			}
		}
		public void Show() {
			// Slides the container's y from -164 to -28 over 0.75 s.
			Easing.easeFloat(-164,-28,0.75f,EasingType.OutElasticTiny).setOnEasingProgressFloat((es,val) =>  { 
					if(_container != null) {
						_container.y = (int)val; 
					}
			});
		}
		public void Hide() {
			if(_container == null) { return; }
			// Slides from the current y back to -164 over 1.5 s.
			Easing.easeFloat(_container.y,-164,1.5f,EasingType.OutElasticSmall).setOnEasingProgressFloat((es,val) =>  { 
					if(_container != null) {
						_container.y = (int)val;
					}
			});
		}
		
	
	}
}
