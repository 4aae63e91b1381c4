/*
 * The shop on the billing stand-in, in the Google Play demo (and, opened twice, the PC demo): the
 * menu's shop (god's help packs), reached from a demo's locked language, and the demo end's unlock
 * and restore buttons, reached from the menu's shop button. The store answers unpaid; one test
 * sets it to paid.
 */
using PelveTec.AdventureEngine;
using UnityEngine;
using Xunit;

public class ShopTests : MenuPlay
{
	public override void Dispose()
	{
		Billing.paid = false;
		Billing.owned.Clear();
		base.Dispose();
	}

	// The Google Play demo's menu, whose shop button leads to the demo end scene, which holds the
	// unlock, restore and back buttons.
	static void StartDemo()
	{
		SubVersioningDef.Self.Select("GOOGLEPLAY_DEMO");
		StartMenu();
	}

	static void ClickOnObject(string name)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
		Click(point.x, point.y);
		Frames(3);
	}

	static string Purchased(string language)
	{
		return ResourcesManager.Self.GetText(language, "SUCCESSFULLY_PURCHASED").ToUpper();
	}

	static MainMenuIAPButtonV4GooglePlay Product(int index)
	{
		return (MainMenuIAPButtonV4GooglePlay)Element("IAPBTp_" + index);
	}

	[Fact]
	public void TheShopShowsTheProductsAndTheStoreAnswersUnpaid()
	{
		StartDemo();
		ClickOn("Options");
		ClickOn("DialoguesText_dia");
		Frames(3);
		Assert.IsType<MainMenuState_InAppPurchaseV4>(MainMenu.instance.currentState);
		Assert.Equal(new[] { "help.pack1", "help.pack2", "help.pack3", "help.pack4" }, new[] { Product(0).sku, Product(1).sku, Product(2).sku, Product(3).sku });
		int godsHelp = AdventureMainState_Game.GetNumberOfGodHelp();
		Assert.Contains("purchaseFailedEvent: Purchase of help.pack1 not paid", Printed(() => ClickOn("IAPBTp_0")));
		Assert.Equal(godsHelp, AdventureMainState_Game.GetNumberOfGodHelp());

		Keys(KeyCode.Escape);
		ClickOn("IAP");
		Assert.Equal("DemoEnd", Application.loadedLevelName);
		string printed = Printed(() => { ClickOnObject("UnlockButton"); ClickOnObject("RestoreButton"); });
		Assert.Contains("purchaseFailedEvent: Purchase of fullgameunlock not paid", printed);
		Assert.DoesNotContain("restored", printed);
		Assert.False(AdventureInAppPurchase.FullVersionPuchased);
		Assert.True(AdventureConfig.Self.IsDemoVersion());
		Assert.False(AdventureInAppPurchase.IsLanguagePurchased("ita"));
	}

	// A PC demo's shop, opened twice, shows its four packs each time and leaves none behind.
	[Fact]
	public void APCShopOpenedTwiceShowsItsProductsOnceAndLeavesNoneBehind()
	{
		SubVersioningDef.Self.Select("PC_DEMO");
		StartMenu();
		for (int visit = 0; visit < 2; visit++)
		{
			ClickOn("Options");
			ClickOn("DialoguesText_dia");
			Frames(3);
			Assert.Equal(4, Object.FindObjectsOfType(typeof(MainMenuIAPButtonV4GooglePlay)).Length);
			Keys(KeyCode.Escape);
			Frames(3);
		}
		Assert.Empty(Object.FindObjectsOfType(typeof(MainMenuIAPButtonV4GooglePlay)));
	}

	[Fact]
	public void WithThePaidStoreTheUnlockEndsTheDemoAPackAddsGodsHelpAndTheRestoreGivesTheUnlockBack()
	{
		Billing.paid = true;
		StartDemo();
		ClickOn("IAP");
		Assert.Contains("[text] Message: " + Purchased("eng"), Printed(() => ClickOnObject("UnlockButton")));
		Assert.False(AdventureConfig.Self.IsDemoVersion());
		Assert.True(AdventureInAppPurchase.IsLanguagePurchased("ita"));

		ClickOnObject("BackButton");
		Seconds(1);
		Assert.False(GameObject.Find("DemoVersionText").guiText.enabled);
		ClickOn("Options");
		ClickOn("DialoguesText_dia");
		Assert.Equal("ita", LanguageModes.GetTextLangID());
		Assert.IsType<MainMenuState_OptionsV4>(MainMenu.instance.currentState);
		ClickOn("Back");
		ClickOn("IAP");
		Frames(3);
		int godsHelp = AdventureMainState_Game.GetNumberOfGodHelp();
		ClickOn("IAPBTp_0");
		Frames(3);
		Assert.Equal(godsHelp + 5, AdventureMainState_Game.GetNumberOfGodHelp());

		PlayerPrefs.DeleteKey("FULL_VERSION_PURCHASED");   // as on another device
		Keys(KeyCode.Escape);
		ClickOn("IAP");
		Assert.True(AdventureConfig.Self.IsDemoVersion());
		Assert.Contains("[text] Message: " + Purchased("ita"), Printed(() => ClickOnObject("RestoreButton")));
		Assert.False(AdventureConfig.Self.IsDemoVersion());
	}
}
