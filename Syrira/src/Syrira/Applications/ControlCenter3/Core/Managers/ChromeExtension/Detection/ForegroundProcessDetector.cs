using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Utilities;

namespace Syrira.Applications.ControlCenter3.Core.Managers.ChromeExtension.Detection
{
    /// <summary>
    /// Identifies the process that owns the current foreground window through user32.
    /// </summary>
    public class ForegroundProcessDetector
    {
        #region Singleton

        public static volatile ForegroundProcessDetector Instance = new ForegroundProcessDetector();

        #endregion

        #region Details

        public struct POINT
        {
            public int X;
            public int Y;

            public static implicit operator Point(POINT point)
            {
                return new Point(point.X, point.Y);
            }
        }
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetWindowThreadProcessId(IntPtr handle, out int processId);

        #endregion

        #region Init

        private ForegroundProcessDetector()
        {

        }
        #endregion

        #region API
        /// <summary>
        /// Returns null on any failure, for example when the process has exited between the two
        /// calls or no window is in the foreground, giving process ID 0.
        /// </summary>
        public Process GetActiveProcess()
        {
            try
            {
                int processId;
                GetWindowThreadProcessId(GetForegroundWindow(), out processId);
                return processId == 0 ? null : Process.GetProcessById(processId);
            }
            catch
            {
                return null;
            }
        }

        #endregion
    }
}
