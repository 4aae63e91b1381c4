using PelveTec.AdventureEngine;
using UnityEngine;
using PelveTec.GameEngine.GameData;
using PelveTec.GameEngine.Loader;
using PelveTec.AdventureEngine.ActionLogic;
using PelveTec.AdventureEngine.ViewLogic;
using PelveTec.GameEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.AdventureEngine.Adventure;
using PelveTec.AdventureEngine.ViewModes.Default.ActionView;
using PelveTec.AdventureEngine.ViewComponents;
using PelveTec.AdventureEngine.MiniGames;

using MiniGames.AMCARC10SFI01;
using PelveTec.AdventureEngine.ActionLogic.ActionLogic_Actions;
using PelveTec.AdventureEngine.ActionLogic.ActionLogic_Actions.AdventureLogic_Conditions;
using PelveTec.AdventureEngine.CutScene;
using PelveTec.AdventureEngine.CutScene.CutSceneEvents;
using PelveTec.AdventureEngine.CutScene.CutSceneEvents.CutSceneModules;
using PelveTec.AdventureEngine.IGUI;
using PelveTec.AdventureEngine.MiniGames.MiniGameJump;
using PelveTec.AdventureEngine.MiniGames.MiniGamePuzzles;
using PelveTec.AdventureEngine.MiniGames.MiniGamePuzzles.Slices;
using PelveTec.AdventureEngine.Secondary;
using PelveTec.AdventureEngine.ViewComponents.ActionView;
using PelveTec.AdventureEngine.ViewComponents.ActionView.ActionView_Grids;
using PelveTec.AdventureEngine.ViewComponents.ActionView.ActionView_Grids.ActionView_Cells;
using PelveTec.AdventureEngine.ViewComponents.ActionView.ActionView_Patterns;
using PelveTec.AdventureEngine.ViewComponents.ActionView.ActionView_Patterns.Generation;
using PelveTec.AdventureEngine.ViewComponents.InventoryView;
using PelveTec.AdventureEngine.ViewElements;
using PelveTec.AdventureEngine.ViewElements.ActiveViewElements;
using PelveTec.AdventureEngine.ViewElements.ActiveViewElements.DefaultActiveViewElementScripts;
using PelveTec.AdventureEngine.ViewElements.CharacterViewElements;
using PelveTec.AdventureEngine.ViewElements.CharacterViewElements.BookViewElementComponents;
using PelveTec.AdventureEngine.ViewElements.CharacterViewElements.CharacterViewElementScripts;
using PelveTec.AdventureEngine.ViewElements.CharacterViewElements.CharacterViewElementScripts.C3DCharacterAccessoriesScripts;
using PelveTec.AdventureEngine.ViewElements.GeneratedViewElements;
using PelveTec.AdventureEngine.ViewElements.InteractiveMiniGames;
using PelveTec.AdventureEngine.ViewElements.InteractiveSequences;
using PelveTec.AdventureEngine.ViewElements.Photo;
using PelveTec.AdventureEngine.ViewElements.VisualEnhancements;
using PelveTec.AdventureEngine.ViewElements.VisualEnhancements.Augmenter;
using PelveTec.AdventureEngine.ViewElements.VisualEnhancements.HUD;
using PelveTec.AdventureEngine.ViewElements.VisualEnhancements.RamScreen;
using PelveTec.AdventureEngine.ViewModes.Default.ActionView.ActionViewElementAnimations;
using PelveTec.AdventureEngine.ViewModes.Default.ActionView.ActionViewGridCellAnimations;
using PelveTec.AdventureEngine.ViewModes.Default.ActionView.ActionViewPatternAnimations;
using PelveTec.AdventureEngine.ViewModes.Default.ActionView.ActionViewPatternQueueAnimations;
using PelveTec.AdventureEngine.ViewModes.Default.InventoryView;
using PelveTec.AdventureEngine.ViewModes.Default.ViewElements.ActiveViewElements.ActiveViewElementAnimations;
using PelveTec.AdventureEngine.ViewModes.Default.ViewElements.AnimationViewElementAnimations;
using PelveTec.AdventureEngine.ViewModes.Default.ViewElements.CharacterViewElements.CharacterViewElementAnimations;
using PelveTec.AdventureEngine.ViewModes.Default.ViewElements.GroupViewElements.GroupViewElementAnimations;
using PelveTec.AdventureEngine.ViewModes.Default.ViewElements.ItemViewElementAnimations;
using PelveTec.AdventureEngine.ViewModes.Default.ViewElements.PlayerActionContainerViewElementAnimations;
using PelveTec.AdventureEngine.ViewModes.Default.ViewElements.VideoViewElements.VideoViewElementAnimations;
using PelveTec.AdventureEngine.ViewModes.Generic.ActionLogicProxiesBank;
using PelveTec.AdventureEngine.ViewModes.Generic.IGUI;
using PelveTec.AdventureEngine.ViewModes.Generic.InventoryViewElementAnimations;
using PelveTec.GameEngine.GameData.Tags;
using PelveTec.GameEngine.GameData.Tags.CustomTags;
using PelveTec.GameEngine.GameData.Tags.CustomTags.ProgressionTags;
using PelveTec.GameEngine.GameData.Tags.CustomTags.ProgressionTags.MiniGameProgressionTags;
using PelveTec.GameEngine.GameData.Tags.SpecificTags;
using PelveTec.GameEngine.GameData.Utility;
using PelveTec.GameEngine.Loader.AssetsLoading.Cache;
using PelveTec.GameEngine.Loader.AssetsLoading.Local;
using PelveTec.GameEngine.Loader.AssetsLoading.Remote;
using PelveTec.GameEngine.Localization;
using PelveTec.GameEngine.Logic;
using PelveTec.GameEngine.Parsers;
using PelveTec.GameEngine.Parsers.DTD;
using PelveTec.GameEngine.Parsers.DTD.CustomElementDefinitions.CustomDefinitions;
using PelveTec.GameEngine.Parsers.Iphone;
using PelveTec.GameEngine.VisualEffects.BackGroundEffects;
using PelveTec.GameEngine.VisualEffects.VisualEffects2D;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureComponents;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureComponents.ActionPlayerInterfaceComponents;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureComponents.ActionPlayerInterfaceComponents.ActionPlayerInterfaceCells;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureComponents.ActionPlayerInterfaceComponents.ActionPlayerInterfacePatterns.PatternGeneration;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureComponents.ActionPlayerInterfaceComponents.ActionPlayerInterfacePatterns.PatternInterfaces;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureComponents.InventoryViewComponents;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureLogic;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureLogic.AdventureActionLogics;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureLogic.AdventureActionLogics.GeneralActions;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureLogic.AdventureActionLogics.GeneralActions.AdventureLogic_Conditions;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureLogic.AdventureActionLogics.GeneralActions.CharacterActions;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureLogic.AdventureActionLogics.GeneralActions.InventoryActions;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureLogic.AdventureActionLogics.GeneralActions.ItemActions;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureView.GenericViewModel;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureView.GenericViewModel.ViewElements;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureView.GenericViewModel.ViewElements.CharacterViewElementComponents;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureView.GenericViewModel.ViewElements.GroupViewElements;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureView.GenericViewModel.ViewElements.ItemActionViewElements;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureView.GenericViewModel.ViewElements.MiniGameViewElements;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureView.GenericViewModel.ViewElements.PlayerActionContainerElements;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureView.GenericViewModel.ViewElements.VideoViewElements;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureView.ModelInterfaceGenericViewModel;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceAdventureView.ModelInterfaceGenericViewModel.ModelPortView;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceSystem;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceSystem.ModelInterfaceAssets;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceSystem.ModelInterfaceLogging;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceSystem.ModelInterfaceSocial;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceSystem.ModelInterfaceTag;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaceSystem.ModelInterfaceUtility;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaces;
using PelveTec.GenericLogicAdventureViewInterface.ModelInterfaces.ModelInterfaceGeneralActions;
using UnityEngine;

public class AMCARC05_SFI03 : InteractiveBackGround
{

    public AMCARC05_SFI03()
    {
    }

    public override void Initialize()
    {
        base.Initialize();

        _stateManager.Change(new AMCARC05_SFI03_State0(this));

        (Adventure.current.view as AdventureView_Default).StateManager.Change<AdventureView_Default_State_MiniGame>();

        AdventureInventoryLogic logic = AdventureLogicUtils.Self.currentCharacterElement.inventory;
        if (logic != null)
        {
            logic.OnDrop += hDropItem;
        }

        Adventure.current.view.AddElement(MiniGamesUtils.CreateNewActiveViewElementOnGameObject("layer1", "Gemma1_1", null));
        Adventure.current.view.AddElement(MiniGamesUtils.CreateNewActiveViewElementOnGameObject("layer2", "Gemma2_1", null));
        Adventure.current.view.AddElement(MiniGamesUtils.CreateNewActiveViewElementOnGameObject("layer3", "Gemma3_1", null));
        Adventure.current.view.AddElement(MiniGamesUtils.CreateNewActiveViewElementOnGameObject("layer4", "Gemma4_1", null));
        Adventure.current.view.AddElement(MiniGamesUtils.CreateNewActiveViewElementOnGameObject("layer5", "Gemma5_1", null));
        Adventure.current.view.AddElement(MiniGamesUtils.CreateNewActiveViewElementOnGameObject("layer6", "Gemma6_1", null));
        Adventure.current.view.AddElement(MiniGamesUtils.CreateNewActiveViewElementOnGameObject("layer7", "Gemma7_1", null));
        
        
        Talk("851", "851");

    }

    public override void Exit()
    {
        base.Exit();

        AdventureInventoryLogic logic = AdventureLogicUtils.Self.currentCharacterElement.inventory;
        if (logic != null)
        {
            logic.OnDrop -= hDropItem;
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public void hDropItem(string inventoryID, string itemAID, string itemBID)
    {
        (_stateManager.Current as AMCARC05_SFI03_BaseState).OnItemDrop(inventoryID, itemAID, itemBID);
    }

}





#region States
namespace MiniGames.AMCARC10SFI01
{
    public class AMCARC05_SFI03_BaseState : MiniGameState
    {
        protected AMCARC05_SFI03 _parent = null;
        protected float _time = 0;

        public AMCARC05_SFI03_BaseState(AMCARC05_SFI03 parent_)
        {
            _parent = parent_;
        }

        public override void Update()
        {
            base.Update();
            _time += Time.deltaTime;
        }

        public virtual void OnItemDrop(string inventoryID, string itemAID, string itemBID)
        {

        }
    }
}
#endregion
