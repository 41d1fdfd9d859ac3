using System.Diagnostics;

partial class TraceLogger
{
    private TraceLogger(string name)
    {
        sourceName = name;
        traceSource = new TraceSource(name);
    }

    /// <summary>
    /// Writes through the TraceSource named after the logger; its switch and listeners come from
    /// the application configuration.
    /// </summary>
    private void WriteEvent(TraceEventType eventType, string format, object[] args)
    {
        traceSource.TraceEvent(eventType, 0, format, args);
    }
}
