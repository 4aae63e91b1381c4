/*
 * Logic process of an adventure: it holds every logic element in a dictionary keyed by ID under
 * one root element, supports lookup and removal, links back to its Adventure, and produces a
 * string for saving.
 */
using System.Collections.Generic;
using PelveTec.Processes;

namespace PelveTec.AdventureEngine
{
    public enum LogicImplementations
    {
        DEFAULT
    }

    /// <summary>
    /// Interface for all the publicmethods and properties used by an Adventure Logic
    /// </summary>
    public interface IAdventureLogic : IProcess
    {
        Adventure parentAdventure { get; set; }

        Dictionary<string, AdventureElementLogic> elementsByID { get; }

        AdventureElementLogic rootElement { get; }

        AdventureElementLogic GetElementByID(string elementID);

        void RemoveElement(AdventureElementLogic elementToRemove);

        string GetStringToSave();
    }
}
