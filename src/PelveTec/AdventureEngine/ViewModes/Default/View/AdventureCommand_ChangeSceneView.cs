/*
 * Switches view states around a scene change for the current character's command. The view fades
 * out on Initialize, and returns to navigation with GUI actions cleared when the command ends. It
 * also returns to navigation on abort. Other characters' commands leave the view alone.
 */
using UnityEngine;

namespace PelveTec.AdventureEngine.ViewModes.Default.View
{
	public class AdventureCommand_ChangeSceneView : AdventureCommandView
	{
		protected bool isUserCharacter;
		public AdventureCommand_ChangeSceneView () : base()
		{
		}
		
		public override void Initialize ()
		{
			base.Initialize();
			
			// logic.parent.parent is the character that owns the command manager, compared by ID.
			isUserCharacter = logic.parent.parent.Def.ID == AdventureLogicUtils.Self.currentCharacterElement.Def.ID;
			// se non è lui non lo faccio passare
			if(!isUserCharacter) return;
			
		
			((AdventureView_Default)Adventure.current.view).ChangeState<AdventureView_Default_State_FadeOut>();
		}
		
		public override void hLogicStart (AdventureCommandLogic cmdlogic)
		{
			
			isUserCharacter = logic.parent.parent.Def.ID == AdventureLogicUtils.Self.currentCharacterElement.Def.ID;
			base.hLogicStart(cmdlogic);
		}
		
		public override void hLogicAbort (AdventureCommandLogic cmdlogic)
		{
			base.hLogicAbort (cmdlogic);
			
			// A missing parent is logged and still falls through to the navigation switch.
			if(logic.parent==null)
			{
				UnityEngine.Debug.Log("ERRORE logic parent - indagare");
			}
			else if(logic.parent.parent.Def.ID != AdventureLogicUtils.Self.currentCharacterElement.Def.ID)
			{
				return;
			}
			((AdventureView_Default)Adventure.current.view).ChangeState<AdventureView_Default_State_Navigation>();
		}
		
		public override void hLogicEnd (AdventureCommandLogic cmdlogic)
		{
			base.hLogicEnd(cmdlogic);
			
			if(!isUserCharacter) return;
			
			Adventure.current.ui.DestroyGUIActions();
			((AdventureView_Default)Adventure.current.view).ChangeState<AdventureView_Default_State_Navigation>();
			
		}
	}
}
