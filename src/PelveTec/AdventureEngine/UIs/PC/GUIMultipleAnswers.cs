/*
 * Shows the set of dialogue answer choices, with one active instance replaced by each Create.
 * Initialize builds a panel along the bottom of the screen. SetAnswers resolves each chosen
 * answer's text in the current language and creates one GUIAnswer per entry under the same GUIID,
 * passing its position and the total count. Show and Hide slide the panel, and Destroy tears down
 * the answers and then the GUI group named by GUIID.
 */
using UnityEngine;
using System.Collections.Generic;
using static PelveTec.AdventureEngine.Adventure;

namespace PelveTec.AdventureEngine.UIs.PC{
	public class GUIMultipleAnswers : GUIGadget, IGUI, IGUIMultipleAnswers{
		protected static GUIMultipleAnswers _lastGUIMultipleAnswers;
		
		protected string GUIID;
		
		public EvilGuiPanel _container;
		public List <EvilGuiLabel> _labels = new List <EvilGuiLabel>();
		
		/// <summary>
		/// Indices into _answers, in the order the answer buttons are laid out.
		/// </summary>
		protected int[] _idTexts;
		protected List<DialogueAnswer> _answers= new List<DialogueAnswer>();
		protected List<GUIAnswer> _guiAnswers = new List<GUIAnswer>();
		protected GenericDelegateINT _callback;
		
		public GUIMultipleAnswers(){
			
		}
		
		public static GUIMultipleAnswers current{
			get{
				return _lastGUIMultipleAnswers;
			}
		}		
		
		public static GUIMultipleAnswers Create()
		{
			// Removes the previous answer set before building a new one.
			DestroyCurrent();
			
			_lastGUIMultipleAnswers = new GUIMultipleAnswers();
			_lastGUIMultipleAnswers.Initialize();
			
			
			return _lastGUIMultipleAnswers;
		}
		public static void DestroyCurrent()
		{
			if(_lastGUIMultipleAnswers!=null)
			{
				_lastGUIMultipleAnswers.Destroy();
				_lastGUIMultipleAnswers = null;				
			}
		}

		public void Initialize(){
			
			GUIID = "GUIMultipleAnswersContainer";

			_container = EvilGuiPanel.create(GUIID+".TalkBlackpanelDown", 0, UnityEngine.Screen.height - 256 , UnityEngine.Screen.width, 128);
			_container.setSkin("InventoryContainer");

			Vector3 pp = _container.gameObject.transform.localScale;
			// Negates the panel's z scale.
			pp.z = -pp.z;
			_container.gameObject.transform.localScale = pp;
		}
		
		public void Destroy(){
			foreach(GUIAnswer ga in _guiAnswers){
				ga.Destroy();
			}
			
			EvilGui.instance().destroyGui(GUIID);
		}
		
		/// <summary>
		/// Example: idTexts {4, 1} makes button 0 show answers[4] and button 1 show answers[1]. The
		/// callback receives the button position (0 or 1), not the value from idTexts. idTexts must
		/// hold 1 to 5 entries to match GUIAnswer's slot tables.
		/// </summary>
		public void SetAnswers(int[] idTexts,List<DialogueAnswer> answers, GenericDelegateINT callback){
			_answers = answers;
			_idTexts = idTexts;
			_callback = callback;
			
			for (int i = 0; i < idTexts.Length ; i++){
				CreateAnswerButton( i,
				                   idTexts.Length,
				                   _answers[idTexts[i]].IDtext);
			}
		}
		
		public void CreateAnswerButton(int index,int maxindex, int idText){
			string txtlang = LanguageModes.GetTextLangID();
			string text = ResourcesManager.Self.GetText(txtlang,idText);

			_guiAnswers.Add(GUIAnswer.Create(GUIID,index,maxindex,text,_callback));
		}

		public void Show(){
			
			// Slides the panel from y -164 to -28 over 0.75 s with an elastic ease.
			Easing.easeFloat(-164, -28, 0.75f, EasingType.OutElasticTiny)
				.setOnEasingProgressFloat( (Easing es,float val) =>
			{
				if(_container!=null) _container.y = (int)val;
			});
		}

		public void Hide(){
			// Slides back to -164 from wherever the panel is, over 1.5 s.
			Easing.easeFloat((float)_container.y, -164 , 1.5f, EasingType.OutElasticSmall)
				.setOnEasingProgressFloat( (Easing es,float val) =>
			{
				if(_container!=null) _container.y = (int)val;
			});
			
		}
		
		
	}
}
