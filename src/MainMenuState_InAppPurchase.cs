/*
 * Runs the in-app purchase screen of the main menu. It adds Back and Restore buttons and fills a
 * scene TextMesh named RestoreDescription with text for the current dialogue language. Back
 * returns to the main menu state. The restore handler, CreateProductsButton and the swipe override
 * add nothing beyond their base calls.
 */
using UnityEngine;
using PelveTec.States;
using PelveTec.AdventureEngine;


public class MainMenuState_InAppPurchase : MainMenuState
{
    private bool _productButtonsCreated = false;

    
    protected float offsetY = 0f;
    protected float extraY = 0f;
    public MainMenuState_InAppPurchase() : base() { }

    public override void CreateElements()
    {
        base.CreateElements();

        this.AddButton(MainMenuDefaultButton.Create("Back", "[Back]", "IAPBackPlaceHolder", 0.75f, "MainMenuDefaultButton")).OnClick += hClickOnBack;
        this.AddButton(MainMenuDefaultButton.Create("Restore", "[ShopRestore]", "IAPRestorePlaceHolder", 1f, "MainMenuIAPRestoreButton")).OnClick += hClickRestore;

        // GameObject.Find returns null when no active object has that name, so the scene must
        // contain RestoreDescription with a TextMesh for this line to run.
        GameObject.Find("RestoreDescription").GetComponent<TextMesh>().text = ResourcesManager.Self.GetText(LanguageModes.currentDialogueText.GetLangID(), "RestoreDescription");
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    public override void Update()
    {
        base.Update();
    }

    public void CreateProductsButton()
    {
    }

    public override void hClickOnBack(IMainMenuActiveElement sender)
    {
        Debug.Log("Back");
        this._stateManager.Change(new MainMenuState_MainMenu());

    }

    public void hClickRestore(IMainMenuActiveElement sender)
    {
    }


    protected override void ManageSwipe(Vector2 delta)
    {
        base.ManageSwipe(delta);
    }
}
