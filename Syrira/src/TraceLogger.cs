/*
 * Wraps a TraceSource behind ILogger. Every Log method forwards its format and arguments to
 * WriteEvent along with a TraceEventType. CreateForCaller walks the stack to name a logger after
 * the calling type, so the static and instance fields in FileHelper, ResumableWebClient and
 * StreamCopier each get a logger under their own type's name.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

[SuppressMessage("Microsoft.Design","CA1063:ImplementIDisposableCorrectly", Justification="Standard implementation of IDisposable")]
partial class TraceLogger: IDisposable, ILogger
{
    private readonly TraceSource traceSource;
    private string sourceName;

    public static ILogger Create(string name)
    {
        return new TraceLogger(name);
    }

    [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals")]
    [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom")]
    public static ILogger CreateForCaller()
    {
        string loggerName;
        // Frame 0 is CreateForCaller itself, so the search starts at its caller.
        int stackFrame = 1;
        while (true)
        {
            StackFrame frame = new StackFrame(stackFrame, false);
            var method = frame.GetMethod();
            var declaringType = method.DeclaringType;
            // A method with no declaring type, such as a module-level function, names the logger
            // by its method name instead.
            if (declaringType == null)
            {
                loggerName = method.Name;
                break;
            }
            stackFrame++;
            // The type name is recorded before the module check, so a skipped frame's name stays
            // in place until a later frame replaces it.
            loggerName = declaringType.Name;
            // Frames whose type lives in the module named here are skipped, and the search moves
            // one frame further out.
            if (declaringType.Module.Name.Equals(Module1.hs<string>(669352119u), StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }
            break;
        }

        return Create(loggerName);
    }

    public void LogVerbose(string format, params object[] args) { WriteEvent(TraceEventType.Verbose, format, args); }

    public void LogInformation(string format, params object[] args) { WriteEvent(TraceEventType.Information, format, args); }


    public void LogWarning(string format, params object[] args) { WriteEvent(TraceEventType.Warning, format, args); }
    public void LogError(string format, params object[] args) { WriteEvent(TraceEventType.Error, format, args); }
    public void LogCritical(string format, params object[] args) { WriteEvent(TraceEventType.Critical, format, args); }
    
    public void Dispose()
    {
        // Closing the TraceSource flushes and closes its listeners, so the logger should not be
        // used afterwards.
        traceSource.Close();
    }


    public string GetSourceName()
    {
        return sourceName;
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.MSInternal", "CA903:InternalNamespacesShouldNotExposeTypes")]
    public void SetSourceName(string name)
    {
        sourceName = name;
    }
}
