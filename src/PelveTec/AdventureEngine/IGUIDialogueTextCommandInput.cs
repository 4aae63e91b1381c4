/*
 * Dialogue command-entry panel that can be shown, hidden and given a start string.
 */
namespace PelveTec.AdventureEngine
{
    // ### needed to type a command for the dialogue
    public interface IGUIDialogueTextCommandInput : IGUI
    {
        void Show();
        void Hide();

        void SetStartString(string startString);
    }
}
