/// <summary>
/// Key-value string store bound to a registry path given through SetUp.
/// </summary>
public interface ILauncherRegistry
{
    void SetUp(string registryPath);
    string Read(string key);
    void Write(string key, string val);
}
