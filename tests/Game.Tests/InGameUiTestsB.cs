using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine.ViewModes.Default;
using UnityEngine;
using Xunit;

public class InGameUiTestsB : Play
{
	static void ClickOn(string name)
	{
		EvilGuiComponent c = EvilGui.instance().getComponent(name);
		Click(c.rx + c.w / 2, c.ry + c.h / 2);
		Frames(1);
	}
	static object ViewState { get { return (Adventure.current.view as AdventureView).StateManager.Current; } }

	[Fact]
	public void PauseMenuSavesUnderATypedSlotNameResumesAndExitsWithAutosave()
	{
		Scenes.NewGame(Scenes.GameSkins);
		Scenes.OnLoad("MainMenu", Scenes.MainMenu);
		Keys(KeyCode.Escape);
		Assert.IsType<AdventureView_Default_State_Pause>(ViewState);
		ClickOn("GUIPauseContainerButtonSave");
		Seconds(1);
		ClickOn("GUIPauseContainerSaveButton2");
		Type(new string('\b', 60) + "Cell");
		Keys(KeyCode.Return);
		Seconds(2);
		Assert.Equal("Cell", PlayerPrefs.GetString(ResourcesManager.SAVESYSTEMKEYS_SLOTS).Split(ResourcesManager.SAVESYSTEMKEYS_SEPARATOR)[2]);
		Assert.NotEmpty(PlayerPrefs.GetString(ResourcesManager.SAVESYSTEMKEYS_SLOTNAME + 2));
		Assert.Null(GUIPause.current);
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);

		Keys(KeyCode.Escape);
		ClickOn("GUIPauseContainerButtonResume");
		Assert.IsType<AdventureView_Default_State_Navigation>(ViewState);

		Keys(KeyCode.Escape);
		ClickOn("GUIPauseContainerButtonExit");
		Seconds(2);
		Assert.IsType<AdventureMainState_Menu>(Adventure.current.StateManager.Current);
		Assert.StartsWith("Autosave", PlayerPrefs.GetString(ResourcesManager.SAVESYSTEMKEYS_AUTOSAVESLOTNAME));
		Assert.NotEmpty(PlayerPrefs.GetString(ResourcesManager.SAVESYSTEMKEYS_SLOTNAME + ResourcesManager.SAVESYSTEM_AUTOSAVE_SLOT));
	}
}
