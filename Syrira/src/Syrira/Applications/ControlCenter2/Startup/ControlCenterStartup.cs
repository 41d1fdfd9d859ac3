using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Microsoft.Win32;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Managers.BackgroundTasks;
using Syrira.Applications.ControlCenter3.Core.Managers.ChromeExtension;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Applications.ControlCenter3.Core.Managers.Logging;
using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
using Syrira.Applications.ControlCenter3.Core.Managers.Privacy;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor;
using Syrira.Applications.ControlCenter3.Core.Managers.TrayProgressBar;
using Syrira.Applications.ControlCenter3.Core.Managers.UninstallBuilder;
using Syrira.Applications.ControlCenter3.Core.Managers.VersionDownloader;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities.Metadata;
using Syrira.Model.Semantix.IO;

namespace Syrira.Applications.ControlCenter2.Startup
{
    /// <summary>
    /// The Control Center's start: brings the configuration and licence in, then sets each manager going; Shutdown
    /// stops them in reverse order.
    /// </summary>
    public class ControlCenterStartup
    {
        #region Singleton

        public static volatile ControlCenterStartup Instance = new ControlCenterStartup();

        private ControlCenterStartup()
        {
        }

        #endregion

        #region Settings

        // The intervals of the tasks registered here are a choice; the code names none.
        private static readonly TimeSpan LicenseSyncInterval = TimeSpan.FromHours(1);

        private static readonly TimeSpan PrivacyFlagInterval = TimeSpan.FromHours(1);

        private Dispatcher mOverlayDispatcher;

        #endregion

        #region API

        public void Start()
        {
            // The post-installation step writes the Master configuration through the Central Service, so the
            // configuration is loaded after it: the licence sync writes back the loaded copy.
            var postInstallation = SyriraPostInstallationManager.Instance;
            postInstallation.RestoreAndSyncExternalConfigurationIfNeeded();
            ControlCenterLogger.Instance.Info("Post-installation: {0}".SafeFormat(postInstallation.IsControlCenterLaunchedAfterInstallationOrUpgrade ? postInstallation.LastDetectPostInstallationScenario.ToString() : "none, set up already"));

            ConfigManager.Instance.Initialize();
            ControlCenterLogger.Instance.Info("Configuration: edition {0}".SafeFormat(ConfigManager.Instance.BrandedEditionString()));

            // The network path the setup registered (005's uninstaller reads it there too).
            var networkPath = SyriraMetadataFinder.ReadRegistryString(Registry.LocalMachine, @"SOFTWARE\Syrira", "SyriraSepPath");
            if (!networkPath.IsNullOrEmpty())
            {
                CollaborationDirectoryServices.Instance.Initialize(networkPath);
            }

            SyriraLicensingManager.Instance.Sync();
            ControlCenterLogger.Instance.Info("Licence: trial {0}, {1} days left".SafeFormat(SyriraLicensingManager.Instance.IsInTrialMode(), SyriraLicensingManager.Instance.DaysRemaining()));
            BackgroundTasksManager.Instance.RegisterTask(new ControlCenterTask
            {
                Action = SyriraLicensingManager.Instance.Sync,
                Interval = LicenseSyncInterval,
                TaskName = ControlCenterTaskName.SyncLicenseData_ProEdition
            });

            UninstallationManager.Instance.Initialize();
            TrayProgressBarManager.Instance.Start();
            PersonalStatisticsManager.Instance.Start();
            NetworkStatisticsManager.Instance.Initialize();
            Notifications_Scheduler_Manager.Instance.Start();
            SignalsFileSystemWatcher.Instance.Start();
            ChromeExtensionManager.Instance.Start();
            InviteStatusSyncManager.Instance.Start();

            VersionDetailsDownloaderManager.Instance.Start();
            ControlCenterLogger.Instance.Info("Version check: new version available {0}".SafeFormat(VersionDetailsDownloaderManager.Instance.IsThereNewVersionOfSyriraAvailable()));

            PrivacyIndicatorManager.Instance.EnsurePrivacyFlag();
            BackgroundTasksManager.Instance.RegisterTask(new ControlCenterTask
            {
                Action = PrivacyIndicatorManager.Instance.EnsurePrivacyFlag,
                Interval = PrivacyFlagInterval,
                TaskName = ControlCenterTaskName.EnsurePrivacyFlag
            });

            try
            {
                StartSuggestionPresenter();
            }
            catch (Exception ex)
            {
                // Under Mono WPF does not load; the rest runs on without the presenter.
                ControlCenterLogger.Instance.Warn("The suggestion presenter did not start: {0}".SafeFormat(ex.GetBaseException().Message));
            }
        }

        public void Shutdown()
        {
            SuggestionPresentorManager.Instance.Shutdown();
            if (mOverlayDispatcher != null)
            {
                mOverlayDispatcher.InvokeShutdown();
                mOverlayDispatcher = null;
            }

            BackgroundTasksManager.Instance.Shutdown();
            VersionDetailsDownloaderManager.Instance.Shutdown();
            InviteStatusSyncManager.Instance.Shutdown();
            ChromeExtensionManager.Instance.Shutdown();
            SignalsFileSystemWatcher.Instance.Shutdown();
            Notifications_Scheduler_Manager.Instance.Shutdown();
            PersonalStatisticsManager.Instance.Shutdown();
            TrayProgressBarManager.Instance.Shutdown();
        }

        #endregion

        #region Suggestion presenter

        /// <summary>
        /// The overlay lives on a UI thread of its own (STA, running a dispatcher); the presenter host starts once
        /// the overlay is there.
        /// </summary>
        private void StartSuggestionPresenter()
        {
            var overlayReady = new TaskCompletionSource<Dispatcher>();
            var overlayThread = new Thread(() =>
            {
                try
                {
                    RunSuggestionOverlay(overlayReady);
                }
                catch (Exception ex)
                {
                    overlayReady.TrySetException(ex);
                }
            });
            overlayThread.SetApartmentState(ApartmentState.STA);
            overlayThread.IsBackground = true;
            overlayThread.Start();

            mOverlayDispatcher = overlayReady.Task.Result;
            SuggestionPresentorManager.Instance.Start();
        }

        private static void RunSuggestionOverlay(TaskCompletionSource<Dispatcher> overlayReady)
        {
            new SuggestionOverlayWindow();
            overlayReady.SetResult(Dispatcher.CurrentDispatcher);
            Dispatcher.Run();
        }

        #endregion
    }
}
