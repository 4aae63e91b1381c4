/*
 * Hands the screen over to a mini game: Initialize switches the default view to its fade-out
 * state, and both abort and normal end switch it back to navigation, the end also destroying the
 * GUI actions first. The casts require Adventure.current.view to be an AdventureView_Default.
 */
using PelveTec.AdventureEngine.ViewModes.Default.View;
namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureCommand_RunMiniGameView : AdventureCommandView
	{
		public override void Initialize()
		{
			base.Initialize();
			((AdventureView_Default)Adventure.current.view).ChangeState<AdventureView_Default_State_FadeOut>();
		}

		public override void hLogicStart (AdventureCommandLogic cmdlogic)
		{
			base.hLogicStart (cmdlogic);
		}

		public override void hLogicAbort (AdventureCommandLogic cmdlogic)
		{
			base.hLogicAbort (cmdlogic);
			((AdventureView_Default)Adventure.current.view).ChangeState<AdventureView_Default_State_Navigation>();
		}

		public override void hLogicEnd (AdventureCommandLogic cmdlogic)
		{
			base.hLogicEnd (cmdlogic);
			Adventure.current.ui.DestroyGUIActions();
			((AdventureView_Default)Adventure.current.view).ChangeState<AdventureView_Default_State_Navigation>();
		}
	}
}
