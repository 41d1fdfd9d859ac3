/// <summary>
/// Logging calls of the download engine; each takes a format and its arguments.
/// </summary>
interface ILogger
{
    void LogVerbose(string format, params object[] args);

    void LogInformation(string format, params object[] args);

    void LogWarning(string format, params object[] args);

    void LogError(string format, params object[] args);

    void LogCritical(string format, params object[] args);
}
