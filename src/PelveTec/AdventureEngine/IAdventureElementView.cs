namespace PelveTec.AdventureEngine
{
    /// <summary>
    /// Interface to define all public methods of an AdventureElementView (see description in the class <see cref="AdventureElementView>)
    /// </summary>
    public interface IAdventureElementView
    {
        /// <summary>
        /// Related logic object
        /// </summary>
        AdventureElementLogic logic { get; }
        UnityEngine.GameObject gameObject { get; }

        /// <summary>
        /// Destroy the current view item
        /// </summary>
        void Destroy();
    }
}
