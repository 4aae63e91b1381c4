/*
 * View process that renders the adventure logic. It maps each logic element's type to a view
 * class, keeps view elements in a dictionary by ID, handles input and pointer-out, owns a
 * selection manager, and plays character speech as text or audio.
 */
using PelveTec.Processes;
using System;
using System.Collections.Generic;

namespace PelveTec.AdventureEngine
{
    /// <summary>
    /// LogicTester switches between DEFAULT and DEBUG before building a view from the logic.
    /// </summary>
    public enum ViewImplementations
    {
        DEFAULT, TEXTUAL, VOICE, DEBUG
    }

    /// <summary>
    /// Interface for all the public methods and properties used by an Adventure View.
    /// </summary>
    public interface IAdventureView : IProcess
    {
        Adventure parentAdventure { get; set; }

        /// <summary>
        /// Given an AdventureElementLogic, determines the class of AdventureElementView it can be represented with by analyzing its type.
        /// </summary>
        /// <returns></returns>
        Type GetViewImplementationClassOfLogicElement(AdventureElementLogic logicElement);

        Dictionary<string, IAdventureElementView> elementsByID { get; }
        IAdventureElementView GetElementByID(string elementID);

        /// <summary>
        /// Add an element to the view
        /// </summary>
        /// <param name="elementToAdd"></param>
        void AddElement(IAdventureElementView elementToAdd);

        /// <summary>
        /// Remove an element from view. It should be disposed.
        /// </summary>
        /// <param name="elementToRemove"></param>
        void RemoveElement(IAdventureElementView elementToRemove);

        void ManageInput();
        void ManageMousePointerOut();
        IAdventureViewSelectionManager selectionManager { get; }

        void Talk(AdventureElementLogic elementTalker, string textID, string audioID);
        /// <summary>
        /// Unlike Talk, the audio variant returns a float to the caller.
        /// </summary>
        float AudioTalk(AdventureElementLogic elementTalker, string textID, string audioID);
    }
}
