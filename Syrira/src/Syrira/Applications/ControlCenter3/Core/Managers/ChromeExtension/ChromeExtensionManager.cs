using System.Threading;
using Syrira.Applications.ControlCenter3.Core.Managers.ChromeExtension.Detection;
using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;

namespace Syrira.Applications.ControlCenter3.Core.Managers.ChromeExtension
{
    public class ChromeExtensionManager
    {
        #region Singleton

        public static volatile ChromeExtensionManager Instance = new ChromeExtensionManager();

        #endregion

        #region Settings

        private bool Has_YourAllSet_Notification_BeenShown = false;

        private bool ChromeExtensionRequiresRefresh_Status = false;

        private bool ChromeExtensionMissing_Status = false;

        private Thread mBackgroundThread = null;

        private AutoResetEvent mAutoResetEvent = new AutoResetEvent(false);

        private bool ShouldRun { get; set; } = true;

        private bool IsRunning { get; set; } = false;

        #endregion

        #region Init

        private ChromeExtensionManager()
        {

        }

        #endregion

        #region API

        /// <summary>
        /// Runs only on non-Trial editions, only right after an install or upgrade, and only when a
        /// notification could still be needed.
        /// </summary>
        public void Start()
        {
            if (ConfigManager.Instance.Edition == SyriraEditionType.Trial)
                return;

            if (!SyriraPostInstallationManager.Instance.IsControlCenterLaunchedAfterInstallationOrUpgrade)
                return;

            if (!AreTherePotentialNotificationsToShow())
                return;

            IsRunning = true;
            mBackgroundThread = new Thread(StartLoop);
            mBackgroundThread.Start();
        }

        private void RunOnce()
        {
            // Nothing is checked until the "you're all set" notification has been shown, so the
            // Chrome prompts come after it.
            if (!Has_YourAllSet_Notification_BeenShown)
                return;

            // Each notification is raised at most once, and only while Chrome is in the
            // foreground. The "missing" check takes priority over "requires refresh".
            if (!Notifications_IO_Manager.Instance.HasEverShownNotification(NotificationName.System_ChromeExtensionMissing) && ChromeDetector.Instance.IsChromeInForeground() && !ChromeDetector.Instance.IsExtensionInstalled())
            {
                // The status flag is read by the notifications cycle and stays set until
                // ClearMissingStatus is called.
                ChromeExtensionMissing_Status = true;

                //important to trigger a cycle
                Notifications_Scheduler_Manager.Instance.RequestOnDemandNotificationsCycle();
            }

            else if (!Notifications_IO_Manager.Instance.HasEverShownNotification(NotificationName.System_ChromeExtensionRequiresRefresh) && ChromeDetector.Instance.IsChromeInForeground() && ChromeDetector.Instance.HasRecentExtensionMessage(1))
            {
                ChromeExtensionRequiresRefresh_Status = true;

                //important to trigger a cycle
                Notifications_Scheduler_Manager.Instance.RequestOnDemandNotificationsCycle();

                // Stops polling after raising the refresh prompt. The "missing" branch keeps
                // polling, so a later refresh prompt can still be raised.
                Shutdown();
            }

            else
            {
                bool areTherePotentialNotificationsToShow = AreTherePotentialNotificationsToShow();
                if (!areTherePotentialNotificationsToShow)
                    Shutdown();
            }
        }

        /// <summary>
        /// False once both notifications have been shown, or when the extension is installed and
        /// has sent no recent message.
        /// </summary>
        public bool AreTherePotentialNotificationsToShow()
        {

            if (Notifications_IO_Manager.Instance.HasEverShownNotification(NotificationName.System_ChromeExtensionMissing) &&
                Notifications_IO_Manager.Instance.HasEverShownNotification(NotificationName.System_ChromeExtensionRequiresRefresh))
                return false;

            if (ChromeDetector.Instance.IsExtensionInstalled() && !ChromeDetector.Instance.HasRecentExtensionMessage(1))
                return false;

            return true;
        }

        /// <summary>
        /// Set wakes the loop from its wait before the thread is aborted. Calling this again has no
        /// effect because IsRunning is already false.
        /// </summary>
        public void Shutdown()
        {
            if (IsRunning)
            {
                IsRunning = false;
                ShouldRun = false;
                mAutoResetEvent.Set();
                mBackgroundThread.AbortThread();
            }
        }

        internal bool GetRequiresRefreshStatus()
        {
            return ChromeExtensionRequiresRefresh_Status;
        }

        public bool Is_ChromeExtension_Missing()
        {
            return ChromeExtensionMissing_Status;
        }

        internal void ClearRequiresRefreshStatus()
        {
            ChromeExtensionRequiresRefresh_Status = false;
        }

        internal void ClearMissingStatus()
        {
            ChromeExtensionMissing_Status = false;
        }
        #endregion

        #region Private
        /// <summary>
        /// Each cycle waits a fixed 30 s and then up to the configured sampling interval.
        /// Shutdown's Set cuts only the second wait short.
        /// </summary>
        private void StartLoop()
        {
            while (ShouldRun)
            {
                System.Threading.Thread.Sleep(System.TimeSpan.FromSeconds(30));
                SafeCodeRunner.Run(RunOnce);
                mAutoResetEvent.WaitOne(System.TimeSpan.FromSeconds(UIParametersManager.Instance.ChromePostInstallationSamplingInterval_InSeconds));
            }
        }

        public void MarkYourAllSetNotificationWasShown()
        {
            Has_YourAllSet_Notification_BeenShown = true;
        }

        #endregion
    }
}
