namespace PelveTec.AdventureEngine
{
    /// <summary>
    /// Selection entry point that accepts any object to select.
    /// </summary>
    public interface IAdventureViewSelectionManager
    {
        void Select(object objToSelect);
    }
}
