/*
 * Command-entry panel that can be shown, hidden and given a start string.
 */
namespace PelveTec.AdventureEngine
{
    // ### needed to type a command 
    public interface IGUITextCommandInput : IGUI
    {
        void Show();
        void Hide();

        void SetStartString(string startString);
    }
}
