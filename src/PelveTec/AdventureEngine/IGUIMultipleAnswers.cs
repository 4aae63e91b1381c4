using System.Collections.Generic;

namespace PelveTec.AdventureEngine
{
    /// <summary>
    /// Interface extending  the <see cref="IGUI"/> interface: inherits all <see cref="IGUI"/>'s methods and properties,
    /// in addition the choice box exposes several other methods
    /// </summary>
    public interface IGUIMultipleAnswers : IGUI
    {
        /// <summary>
        /// Sets the answers to be selected and takes a callback to activate upon selection.
        /// </summary>
        /// <param name="idTexts"> the set of localization texts to display for each possible ansewer. When a line is clicked, the pertaining ID is passed to the selection callback delegate. </param>
        /// <param name="answers"> answer structures having infos to be displayed together with texts, such as the character that is talking</param>
        /// <param name="callback"> delegate of type  Adventure.GenericDelegateINT </param>
        void SetAnswers(int[] idTexts, List<DialogueAnswer> answers, Adventure.GenericDelegateINT callback);

        /// <summary>
        /// Show the element
        /// </summary>
        void Show();

        /// <summary>
        /// Hide the element
        /// </summary>
        void Hide();
    }
}
