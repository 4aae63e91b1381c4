/*
 * Lifecycle shared by engine processes: Initialize, a per-cycle Update, Destroy, and an
 * ignorePause flag. IState, IScript, IScriptManager, IAdventureLogic, IAdventureUI and
 * IAdventureView all extend it.
 */
namespace PelveTec.Processes
{
    /// <summary>
    /// Application process interface
    /// </summary>
    public interface IProcess
    {
        /// <summary>
        /// Initialize the proces. This method is alwaus called at the process creation.
        /// </summary>
        void Initialize();

        /// <summary>
        ///  Update the process at each cycle
        /// </summary>
        void Update();

        /// <summary>
        /// Destroy the process
        /// </summary>
        void Destroy();

        bool ignorePause { get;}
    }
}
