/*
 * Service that loads and saves typed user settings by variable name.
 */
using PelveTec.Services;

/// <summary>
/// user settings-oriented file loader
/// </summary>
public interface IUserDataLoader : IService
{
    T Load<T>(string varName);
    void Save<T>(string varName, T obj);
}
