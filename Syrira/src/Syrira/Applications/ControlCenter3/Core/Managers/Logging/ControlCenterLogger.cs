using System;
using System.Diagnostics;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Logging
{
    /// <summary>
    /// The Control Center's log: each entry goes to the trace listeners with its level and time.
    /// </summary>
    public class ControlCenterLogger
    {
        #region Singleton

        public static volatile ControlCenterLogger Instance = new ControlCenterLogger();

        #endregion

        #region Init

        private ControlCenterLogger()
        {
        }

        #endregion

        #region API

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

        #endregion

        #region Internal

        private void Write(string level, string msg)
        {
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}", DateTime.Now, level, msg), "ControlCenter");
        }

        #endregion
    }
}
