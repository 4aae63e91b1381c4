/*
 * Object that a pool initializes, activates and releases.
 */
namespace PelveTec.Pools
{
    public interface IPoolable
    {
        void Initialize();
        void Activate();
        void Release();
    }
}
