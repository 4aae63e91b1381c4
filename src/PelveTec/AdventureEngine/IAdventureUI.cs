/*
 * UI process of an adventure in PC or MOBILE form. It owns an input manager and can be enabled or
 * disabled. It creates, returns and destroys the GUI panels, including actions, inventory, talk,
 * answers, pause, command input and item zoom. It also shows hints, and loads, activates and
 * destroys custom components by group ID.
 */
using PelveTec.Processes;
using UnityEngine;
using PelveTec.Inputs;

namespace PelveTec.AdventureEngine
{
    public enum UIImplementation
    {
        PC,
        MOBILE
    }

    /// <summary>
    /// Interface for all methods of an Adventure Interface
    /// </summary>
    public interface IAdventureUI : IProcess
    {
        bool enabled { get; set; }
        Adventure parentAdventure { get; set; }
        IInputManager inputManager { get; }

        /// <summary>
        /// The actions panel is created for one logic element, while the other panels take no
        /// element.
        /// </summary>
        IGUIActions CreateGUIActions(AdventureElementLogic logicElement_);
        IGUIInventory CreateGUIInventory();
        IGUITalk CreateGUITalk();
        IGUIMultipleAnswers CreateGUIMultipleAnswers();
        IGUIPause CreateGUIPause();
        IGUITextCommandInput CreateGUITextCommandInput();

        IGUIItemZoom CreateGUIItemZoom(string item);

        IGUISelectedElement GetGUISelectedElement();
        IGUIActions GetGUIActions();
        IGUIInventory GetGUIInventory();
        IGUITextCommandInput GetGUITextCommandInput();
        IGUIDialogueTextCommandInput GetGUIDialogueTextCommandInput();

        void DestroyGUIActions();
        void DestroyGUIInventory();
        void DestroyGUITalk();
        void DestroyGUIMultipleAnswers();
        void DestroyGUIPause();

        void ShowHint(string guigadgetID, string text, Vector3 pos2D);

        void LoadCustomComponents();
        void ActivateCustomComponents(string groupID);
        void DestroyCustomCompoments(string groupID);
    }
}
