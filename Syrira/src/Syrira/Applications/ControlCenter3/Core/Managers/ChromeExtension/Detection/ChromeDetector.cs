using System;
using System.IO;
using Syrira.Infra.CommonUtilities;
using Syrira.Infra.PortableLibrary;

namespace Syrira.Applications.ControlCenter3.Core.Managers.ChromeExtension.Detection
{
    /// <summary>
    /// Whether Chrome is the foreground application, and what the Chrome extension reports: it marks
    /// its flag file among the file messages each time it talks to the product (the same flag the
    /// uninstallation report reads).
    /// </summary>
    public class ChromeDetector
    {
        #region Singleton

        public static volatile ChromeDetector Instance = new ChromeDetector();

        private ChromeDetector()
        {
        }

        #endregion

        #region Settings

        private const string FlagFileName_IsChromeExtensionInstalled = "H4DA351A0";

        #endregion

        #region API

        /// <summary>
        /// False when no foreground process is found (also where there is no user32, as under Mono).
        /// </summary>
        public bool IsChromeInForeground()
        {
            var process = ForegroundProcessDetector.Instance.GetActiveProcess();
            return process != null && string.Equals(process.ProcessName, "chrome", StringComparison.OrdinalIgnoreCase);
        }

        public bool IsExtensionInstalled()
        {
            return FlagsMarker.IsMarked(FlagFileName_IsChromeExtensionInstalled);
        }

        /// <summary>
        /// True when the extension marked its flag within the last given hours.
        /// </summary>
        public bool HasRecentExtensionMessage(int hours)
        {
            if (!IsExtensionInstalled())
                return false;
            var flagPath = Path.Combine(SyriraFileMessaging.FileMessagingDirectory(), FlagFileName_IsChromeExtensionInstalled);
            return (DateTime.Now - File.GetLastWriteTime(flagPath)).TotalHours <= hours;
        }

        #endregion
    }
}
