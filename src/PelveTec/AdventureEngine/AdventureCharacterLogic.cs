using System;
using System.Text;
using UnityEngine;

namespace PelveTec.AdventureEngine{
	public class AdventureCharacterLogic : AdventureElementLogic{
		public bool dontPutOnPlaceHolderFrom = false;//aggiunto così a caso per l'esclusione puro e doro del placeholder da qualche parte
		public string comingFromAmbientMap = string.Empty;

		#region LOGIC-ELEMENT-DEFINITION
		public AdventureCharacterDef characterDef{
			get{
				return (AdventureCharacterDef)base.Def;
			}
		}
		#endregion

		#region UTILITY-FUNCTIONS

		public AdventureCommandManagerLogic commandManager{
			get{
				AdventureElementLogic elem = Adventure.current.logic.GetElementByID(variables.GetString("CommandManagerID",string.Empty));
				return elem as AdventureCommandManagerLogic;
			}
		}
		
		public AdventureInventoryLogic inventory{
			get{
				AdventureElementLogic elem = Adventure.current.logic.GetElementByID(variables.GetString("InventoryID",string.Empty));
				return elem as AdventureInventoryLogic;
			}
		}
		#endregion


		/// <summary>
		/// Determines whether this instance is in scene with the specified sceneID.
		/// </summary>
		/// <returns><c>true</c> if this instance is in scene with the specified sceneID; otherwise, <c>false</c>.</returns>
		/// <param name="sceneID">Scene identifier.</param>
		public bool IsInScene(string sceneID){
			return AdventureLogicUtils.Self.FindFirstParentOfType<AdventureSceneLogic>(this).Def.ID == sceneID;
		}
		
		public void Talk(string textID,string audioID){
			Adventure.current.view.Talk(this,textID,audioID);
		}
		
		public void RandomTalk(string idMin,string idMax,string audioPrefix){
			int talkID = UnityEngine.Random.Range(int.Parse(idMin),int.Parse(idMax));
			Talk("" + talkID,audioPrefix + talkID);
		}
		
		public void AudioTalk(string textID,string audioID){
			Adventure.current.view.AudioTalk(this,textID,audioID);
		}
	}
}
