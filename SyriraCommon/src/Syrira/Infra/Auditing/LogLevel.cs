namespace Syrira.Infra.Auditing
{
    /// <summary>
    /// How much a log owner wants written, from the least to the most.
    /// </summary>
    public enum LogLevel
    {
        ESSENTIAL,
        Info,
        DESCRIPTIVE,
        DEBUG
    }
}
