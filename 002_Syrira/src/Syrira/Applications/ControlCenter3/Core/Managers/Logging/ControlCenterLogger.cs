using System;
using System.Diagnostics;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Logging
{
    /// <summary>
    /// The Control Center log: each line goes to the trace listeners with its time and level.
    /// </summary>
    public class ControlCenterLogger
    {
        public static volatile ControlCenterLogger Instance = new ControlCenterLogger();

        private ControlCenterLogger()
        {
        }

        public void Debug(string msg)
        {
            Write("DEBUG", msg);
        }

        public void Info(string msg)
        {
            Write("INFO", msg);
        }

        public void Warn(string msg)
        {
            Write("WARN", msg);
        }

        public void Error(string msg)
        {
            Write("ERROR", msg);
        }

        public void Fatal(string msg)
        {
            Write("FATAL", msg);
        }

        private void Write(string level, string msg)
        {
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, level, msg));
        }
    }
}
