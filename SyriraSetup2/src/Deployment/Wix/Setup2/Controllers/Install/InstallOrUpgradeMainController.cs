using System;
using System.Threading;
using System.Windows;
using Syrira.Deployment.Wix.Setup2.Bootstrapper;
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Deployment.Wix.Setup2.Experience.Communication;
using Syrira.Deployment.Wix.Setup2.SmartUninstaller;
using Syrira.Deployment.Wix.Setup2.Utilities;
using Syrira.Infra.PortableLibrary.CoreExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Deployment.Wix.Setup2.Controllers.Install
{
    /// <summary>
    /// The install or upgrade screen, its progress screen and the aborted screen.
    /// </summary>
    internal class InstallOrUpgradeMainController
    {
        #region Properties

        private Windows_Main Window { get; set; }

        /// <summary>
        /// Read when used: a debug run sets the mock details only after the window is created.
        /// </summary>
        private InstallationDetails Details
        {
            get { return BootstrapperAdapterV2.Instance.InstallationMetadata; }
        }

        #endregion

        #region CTOR

        private InstallOrUpgradeMainController()
        {
        }

        internal static InstallOrUpgradeMainController Create(Windows_Main window)
        {
            var result = new InstallOrUpgradeMainController { Window = window };

            window.Loaded += (sender, args) => result.Show();
            window.Canvas_InstallOrUpgrade_ExecuteButton.Click += (sender, args) => result.Execute();

            window.Canvas_InstallationAborted_InstallationAbortedByTheUser_NoItDidnt.Click += (sender, args) => window.Canvas_InstallationAborted_WasntAbortedByMe.Visibility = Visibility.Visible;
            window.Canvas_InstallationAborted_WasntAbortedByMe_OpenSupportRequest.Click += (sender, args) => String.Empty.Async_Submit_InstallationSupport();
            window.Canvas_InstallationAborted_ExecuteButton.Click += (sender, args) => window.Close();
            window.Canvas_InstallationAborted_WasntAbortedByMe_ExecuteButton.Click += (sender, args) => window.Close();

            return result;
        }

        #endregion

        /// <summary>
        /// Only install and upgrade run from here; downgrade and up-to-date show their state on a
        /// disabled button.
        /// </summary>
        private void Show()
        {
            if (Details.InstallationScenario == InstallationScenario.Uninstall)
                return;

            Window.SetActiveCanvas(Window.Canvas_InstallOrUpgrade);
            Window.Canvas_InstallOrUpgrade_BootstrapperVersionTextBlock.Text = Details.BootstrapperVersion.ToFriendlyString();

            if (Details.InstallationScenario.IsFreshOrUpgradedInstallation())
            {
                Window.Canvas_InstallOrUpgrade_ExecuteButton.Content = Details.ExecuteButtonString();
            }
            else
            {
                Window.Canvas_InstallOrUpgrade_ExecuteButton.Content = Details.ExecutionString;
                Window.Canvas_InstallOrUpgrade_ExecuteButton.IsEnabled = false;
            }
        }

        private void Execute()
        {
            Window.Canvas_InstallOrUpgrade_ExecuteButton.IsEnabled = false;
            Window.SlideInsideNewCanvas(Window.Canvas_InstallOrUpgradeProgress);

            BootstrapperAdapterV2.Instance.Telemetry.MarkScenarioStart();

            ThreadPool.QueueUserWorkItem(state =>
                                         {
                                             // Before installing, leftovers of an earlier installation are removed
                                             // where no question needs to be asked (Business edition or silent run).
                                             if (Details.InstallationScenario.IsFreshOrUpgradedInstallation() &&
                                                 BootstrapperEditionServices.Instance.IsJustifyingSilentRemovalBeforeInstallation())
                                             {
                                                 SmartUninstallerManager.Instance.PrepareUninstaller();
                                                 SmartUninstallerManager.Instance.RunCleanupForRecovery();
                                             }

                                             BootstrapperAdapterV2.Instance.Async_ExecuteScenario(OnProgress, OnSuccess, OnAbort);
                                         });
        }

        private void OnProgress(double progress)
        {
            Details.ProgressValue = (int) progress;

            Window.CrossThreadExecute(() => Window.ProgressBarControl.Value = progress);
        }

        private void OnSuccess()
        {
            Office365_TextPredictions_Manager.Instance.Notify_Installation();

            Window.CrossThreadExecute(() => Window.StartSyrira());
        }

        private void OnAbort(AbortReason reason)
        {
            if (reason == AbortReason.Error)
                "AbortReason = {0}, {1}".SafeFormat(reason, Details).Async_Submit_InstallationError();

            Window.CrossThreadExecute(() => Window.SetAbortStatus(reason));
        }
    }
}
