namespace Syrira.Applications.ControlCenter3.Core.Managers.Graphing
{
    /// <summary>
    /// The unit a time value or a graph's values are given in.
    /// </summary>
    public enum TimeUnit
    {
        Seconds,
        Minutes,
        Hours,
        Days
    }
}
