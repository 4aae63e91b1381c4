/*
 * Service that loads a value of a caller-chosen type from a file path.
 */
using PelveTec.Services;

/// <summary>
/// Interface rappresenting a generic loader of data from a file
/// </summary>
public interface IDataLoader : IService
{
    T Load<T>(string filePath);
}
