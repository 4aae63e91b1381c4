/*
 * Builds one clickable answer for a dialogue choice. The on-screen slot comes from a static table
 * keyed by the number of answers and this answer's index. Initialize creates a button plus one
 * label per word-wrapped line, then slides the button from the screen centre to its slot. Only
 * when the vertical slide finishes are mouse handlers and an accessibility selectable attached,
 * and that selectable is given focus. Rollover and Rollout fade the label colour and toggle a
 * flash effect. ClickUp reports the index through the callback, and Destroy detaches and removes
 * the accessibility component.
 */
using UnityEngine;
using System.Collections.Generic;
using static PelveTec.AdventureEngine.Adventure;
using PelveTec.Accessibiliy;

namespace PelveTec.AdventureEngine.UIs.PC{
	public class GUIAnswer : GUIGadget
	{	
		/// <summary>
		/// Keyed by answer count minus one, so keys 0 to 4 cover one to five answers; each list
		/// holds one slot per index, as fractions of screen width and height.
		/// </summary>
		public static Dictionary<int,List<Vector2>> hardcodedAnswerPositions;
		/// <summary>
		/// Same layout for small screens, with slots higher on the screen (y 0.35 and 0.65 instead
		/// of 0.75 and 0.85).
		/// </summary>
		public static Dictionary<int,List<Vector2>> hardcodedAnswerPositions_small;
		
		/// <summary>
		/// Labels are interpolated between this colour and _textColorOver on rollover and rollout.
		/// </summary>
		protected Color _textColor=Color.white;
		protected Color _textColorOver=new Color(1,0.75f,0);
		
		public string GUIID;
		public int index;
		public int maxindex;
		
		public string text;
		/// <summary>
		/// Invoked by ClickUp with this answer's index, not with any dialogue text id.
		/// </summary>
		public GenericDelegateINT clickCallback;
		
		public EvilGuiButton button;
		public List <EvilGuiLabel> labels;

		protected AccessibileSelectableDialogue accessibleScript;

		private int nCharToSubtract;

		/// <summary>
		/// All fields are assigned before Initialize, because Initialize reads text, index,
		/// maxindex and GUIID to build and place the button.
		/// </summary>
		public static GUIAnswer Create(string GUIID,
		                               int index,
		                               int maxindex,
		                               string text,
		                               GenericDelegateINT clickCallback)
		{
			GUIAnswer ga = new GUIAnswer();
			
			ga.GUIID=GUIID;
			
			ga.index = index;
			ga.maxindex = maxindex;
			ga.text = text;
			ga.clickCallback = clickCallback;
			
			ga.Initialize();
			
			return ga;
		}
		
		/// <summary>
		/// Fills both slot tables once per type. With 3 answers, key 2 gives left, right and a
		/// centred third slot lower down (y 0.85).
		/// </summary>
		static GUIAnswer(){
			hardcodedAnswerPositions = new Dictionary<int, List<Vector2>>();
			hardcodedAnswerPositions.Add(0,new List<Vector2>(){ new Vector2(0.5f,0.75f) } );
			hardcodedAnswerPositions.Add(1,new List<Vector2>(){ new Vector2(0.25f,0.75f),new Vector2(0.75f,0.75f) } );
			hardcodedAnswerPositions.Add(2,new List<Vector2>(){ new Vector2(0.25f,0.75f),new Vector2(0.75f,0.75f), new Vector2(0.5f,0.85f)} );
			hardcodedAnswerPositions.Add(3,new List<Vector2>(){ new Vector2(0.25f,0.75f),new Vector2(0.75f,0.75f), new Vector2(0.25f,0.85f),new Vector2(0.75f,0.85f) } );
			hardcodedAnswerPositions.Add(4,new List<Vector2>(){ new Vector2(0.25f,0.75f),new Vector2(0.75f,0.75f), new Vector2(0.25f,0.85f),new Vector2(0.75f,0.85f), new Vector2(0.75f,0.65f) } );
			
			hardcodedAnswerPositions_small = new Dictionary<int, List<Vector2>>();
			hardcodedAnswerPositions_small.Add(0,new List<Vector2>(){ new Vector2(0.5f,0.35f) } );
			hardcodedAnswerPositions_small.Add(1,new List<Vector2>(){ new Vector2(0.25f,0.35f),new Vector2(0.75f,0.35f) } );
			hardcodedAnswerPositions_small.Add(2,new List<Vector2>(){ new Vector2(0.25f,0.35f),new Vector2(0.75f,0.35f), new Vector2(0.5f,0.65f)} );
			hardcodedAnswerPositions_small.Add(3,new List<Vector2>(){ new Vector2(0.25f,0.35f),new Vector2(0.75f,0.35f), new Vector2(0.25f,0.65f),new Vector2(0.75f,0.65f) } );
			hardcodedAnswerPositions_small.Add(4,new List<Vector2>(){ new Vector2(0.25f,0.35f),new Vector2(0.75f,0.35f), new Vector2(0.25f,0.65f),new Vector2(0.75f,0.65f), new Vector2(0.75f,0.05f) } );
		}
		
		public void Initialize()
		{
			// Uppercases the text when the Dislessia option is selected or the big layout is
			// active, before it is wrapped.
			if(MainMenuOptions.Self.GamePlay_Dislessia.selected == 1 || GUIGadget.IsBig()) 
			{
				text = text.ToUpper();
			}
			
			// Example: maxindex 3, index 2 reads table[2][2] = (0.5, 0.85). maxindex must be 1 to
			// 5 and index below maxindex, or the lookup throws.
			Vector3 answerPosition = (Vector3)hardcodedAnswerPositions[maxindex-1][index];
			if(GUIGadget.IsSmall()) 
			{
				answerPosition = (Vector3)hardcodedAnswerPositions_small[maxindex-1][index];
			}

			// Example: a 1280-pixel-wide screen gives 640 - 64 = 576, or 608 on small layouts,
			// where the height becomes 116.
			int width = (int)UnityEngine.Screen.width/2 - 64;
			int height = 80;
			if(GUIGadget.IsSmall()) 
			{
				height = 116;
				width += 32;
			}
			if(MainMenuOptions.Self.GamePlay_Dislessia.selected == 1 || GUIGadget.IsBig()) 
			{
				height = 100;
			}
			// The button starts horizontally centred at 75% of screen height; the easings below
			// move it to the slot.
			this.button = EvilGuiButton.create(this.GUIID+"."+this.GUIID+"Answer"+index,text,(int)(0.5f * UnityEngine.Screen.width)-width/2,(int)(0.75f * UnityEngine.Screen.height), width, height);

			this.button.setSkin("AnswerButton"+GUIGadget.GetSmallSuffix());
			
			this.button.tagObject=index;
			
			this.labels=new List <EvilGuiLabel>();
			// Wraps the text to the button width, and each resulting line gets its own label
			// parented to the button.
			List <string> lines = AdventureUIUtils.wordWrap(this.button.labelScript, text, width);
			
			// With several lines the first is raised 16 pixels and each next one sits 24 lower:
			// two lines sit at -16 and 8.
			int offset = lines.Count>1?-16:0;
			
			for (int i = 0; i < lines.Count; i++){
				string line = lines[i];
				EvilGuiLabel label= EvilGuiLabel.create(this.GUIID+".label"+index+"_"+i,line,0,i*24+offset,this.button,EvilGuiComponent.Align.Middle,EvilGuiComponent.Align.Middle);

				if(MainMenuOptions.Self.GamePlay_Dislessia.selected == 1 || GUIGadget.IsBig()) 
					label.setSkin("AnswerButtonDislessia"+GUIGadget.GetSmallSuffix());
				else label.setSkin("AnswerButton"+GUIGadget.GetSmallSuffix());

				// Raised zorder keeps the labels drawn over their button.
				label.zorder+=10;
				this.labels.Add(label);
			}
			
			// The labels now carry the text, so the button's own label is emptied to avoid drawing
			// it twice.
			this.button.labelScript.text = "";

			// Both tweens run 0.25 s. The callbacks check button for null because a tween can
			// outlive the button.
			Easing.easeFloat(this.button.x,(int)(answerPosition.x * UnityEngine.Screen.width ) - width/2, 0.25f, EasingType.InOutCubic)
				.setOnEasingProgressFloat( (Easing es,float val) =>
			{
				if(this.button!=null) this.button.x = (int)val;
			});
			Easing.easeFloat(this.button.y,(int)(answerPosition.y * UnityEngine.Screen.height), 0.25f, EasingType.InOutCubic)
				.setOnEasingProgressFloat( (Easing es,float val) =>
			{
				if(this.button!=null) this.button.y = (int)val;
			})
			.setOnEasingComplete( ()=>{
				if(this.button!=null) {
					this.button.registerDelegate("onMouseDown",hClickDown);
					this.button.registerDelegate("onMouseUp",hClickUp);
					
					this.button.registerDelegate("onMouseEnter",hEnter);
					this.button.registerDelegate("onMouseExit",hExit);
					
					
					accessibleScript = this.button.gameObject.AddComponent<AccessibileSelectableDialogue>();
					accessibleScript.layer = AdventureViewNames.ACCESSIBILITYLAYER_DIALOGUE;

					accessibleScript.OnSelect += Rollover;
					accessibleScript.OnDeSelect += Rollout;
					accessibleScript.OnOk += ClickUp;
					
					accessibleScript.Initialize();
					
					AccessibilityManager.currentFocusManager.SetCurrent(accessibleScript);
					AccessibilityManager.Active = true;
				}
			});
		}
		
		/// <summary>
		/// Detaches the handlers from the accessibility component before destroying it; the button
		/// and labels are not destroyed here.
		/// </summary>
		public void Destroy(){
			if(accessibleScript != null){
				accessibleScript.OnSelect -= Rollover;
				accessibleScript.OnDeSelect -= Rollout;
				accessibleScript.OnOk -= ClickDown;
				accessibleScript.OnOk -= ClickUp;
			}
			
			UnityEngine.Object.Destroy(accessibleScript);
		}
		
		public void hClickDown(Vector3 coords, EvilGuiComponent cmp){
			ClickDown();
		}
		public void hClickUp(Vector3 coords, EvilGuiComponent cmp){
			ClickUp();
		}
		public void hEnter(Vector3 coords, EvilGuiComponent cmp){
			Rollover();
		}
		public void hExit(Vector3 coords, EvilGuiComponent cmp){
			Rollout();
		}
		public void ClickDown(){
			
		}
		/// <summary>
		/// Fires the callback first, then plays the blip sound at the origin at the configured sfx
		/// volume.
		/// </summary>
		public void ClickUp(){
			if(clickCallback!=null) clickCallback(this.index);
			
			//PLAY SFX
			AudioSource.PlayClipAtPoint(ResourcesManager.Self.LoadSfx("Sfx/blip1"),Vector3.zero,ResourcesManager.Self.sfxVolume);
		}
		
		/// <summary>
		/// The fade always runs from the normal to the over colour over 0.75 s, whatever colour the
		/// labels show now.
		/// </summary>
		public void Rollover(){
			Easing es = Easing.easeFloat(0, 1, 0.75f, EasingType.InOutCubic)
				.setOnEasingProgressFloat( (Easing es1,float val) =>
				{
					foreach(EvilGuiLabel l in labels)
				{
					if(l!=null)l.setColor( Color.Lerp(_textColor,_textColorOver,val));
				}
			});

			GameObjectUtils.FlashFxOn(button.gameObject);
			
			foreach(EvilGuiLabel l in labels)
			{
				GameObjectUtils.FlashFxOn(l.gameObject);
			}
		}

		/// <summary>
		/// Mirror of Rollover: fades the labels from the over colour back to normal and turns the
		/// flash effect off.
		/// </summary>
		public void Rollout(){
			Easing es = Easing.easeFloat(0, 1, 0.75f, EasingType.InOutCubic)
				.setOnEasingProgressFloat( (Easing es1,float val) =>
				{
					foreach(EvilGuiLabel l in labels)
				{
					if(l!=null)l.setColor( Color.Lerp(_textColorOver,_textColor,val));
				}
			});
			
			GameObjectUtils.FlashFxOff(button.gameObject);

			foreach(EvilGuiLabel l in labels)
			{
				GameObjectUtils.FlashFxOff(l.gameObject);
			}
		}
		
	}
}
