/// <summary>
/// Four log severities, ordered from Error down to DebugMessage.
/// </summary>
public enum ConsoleLogLevel
{
    Error, Warning, Info, DebugMessage
}
