namespace Syrira.Data.ConfigurationDB.CustomMade
{
    #region

    using System.IO;
    using Syrira.Infra.CommonUtilities;

    #endregion

    /// <summary>
    /// Signals between the product's processes: a signal is a file named after it in the signal folder
    /// (<see cref="SyriraPathExtensions.SignalFiles_BaseDirectory"/>); writing it raises the watcher's event in
    /// the Control Center, which deletes it once handled.
    /// </summary>
    public class CrossAppSignallingServices
    {
        #region Constants

        public const string SignalFileExtension = ".signal";

        public const string Signal_RequestUninstallationLogData = "RequestUninstallationLogData" + SignalFileExtension;

        public const string Signal_RequestProgressBarSessionStart = "RequestProgressBarSessionStart" + SignalFileExtension;

        public const string Signal_RequestTheCurrentInstanceOfControlCenterToMaximizeItself = "RequestTheCurrentInstanceOfControlCenterToMaximizeItself" + SignalFileExtension;

        public const string Signal_RequestTheCurrentInstanceToAvoidShutdown = "RequestTheCurrentInstanceToAvoidShutdown" + SignalFileExtension;

        public const string Signal_RequestTheCurrentInstanceOfControlCenterToShutdown = "RequestTheCurrentInstanceOfControlCenterToShutdown" + SignalFileExtension;

        public const string Signal_RequestOnNotificationCheck = "RequestOnNotificationCheck" + SignalFileExtension;

        public const string Signal_RequestLicenseImport = "RequestLicenseImport" + SignalFileExtension;

        public const string Signal_RequestChromeSoundAssistance = "RequestChromeSoundAssistance" + SignalFileExtension;

        public const string Signal_RequestToRunBackupBeforeUninstallation = "RequestToRunBackupBeforeUninstallation" + SignalFileExtension;

        public const string Signal_RequestToRemoveLicenseActivationBeforeUninstallation = "RequestToRemoveLicenseActivationBeforeUninstallation" + SignalFileExtension;

        public const string Signal_RequestOfflineActivation = "RequestOfflineActivation" + SignalFileExtension;

        public const string Signal_RequestPersonalizingExperienceNotification = "RequestPersonalizingExperienceNotification" + SignalFileExtension;

        #endregion

        #region Static Fields

        public static volatile CrossAppSignallingServices Instance = new CrossAppSignallingServices();

        #endregion

        #region Constructors and Destructors

        private CrossAppSignallingServices()
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Removes the signal file, if it exists, so the signal is not handled again.
        /// </summary>
        public void DeleteSignal(string signal)
        {
            var path = Path.Combine(SyriraPathExtensions.SignalFiles_BaseDirectory(), signal);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        #endregion
    }
}
