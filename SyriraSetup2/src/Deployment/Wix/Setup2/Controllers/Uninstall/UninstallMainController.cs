using System.Linq;
using System.Threading;
using System.Windows.Controls;
using Syrira.Deployment.Wix.Setup2.Bootstrapper;
using Syrira.Deployment.Wix.Setup2.Experience.Communication;
using Syrira.Deployment.Wix.Setup2.SmartUninstaller;
using Syrira.Deployment.Wix.Setup2.Utilities;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Deployment.Wix.Setup2.Controllers.Uninstall
{
    /// <summary>
    /// The uninstall screen: collects the user's reasons, removes the product and its leftovers,
    /// then shows the completed screen.
    /// </summary>
    internal class UninstallMainController
    {
        #region Properties

        private const string CheckBoxPrefix = "Canvas_Uninstall_Checkboxes_";

        private Windows_Main Window { get; set; }

        private InstallationDetails Details
        {
            get { return BootstrapperAdapterV2.Instance.InstallationMetadata; }
        }

        #endregion

        #region CTOR

        private UninstallMainController()
        {
        }

        internal static UninstallMainController Create(Windows_Main window)
        {
            var result = new UninstallMainController { Window = window };

            window.Loaded += (sender, args) => result.Show();
            window.Canvas_Uninstall_ExecuteButton.Click += (sender, args) => result.Execute();
            window.Canvas_UninstallationCompleted_ExecuteButton.Click += (sender, args) => window.Close();

            return result;
        }

        #endregion

        private void Show()
        {
            if (Details.InstallationScenario != InstallationScenario.Uninstall)
                return;

            Window.SetActiveCanvas(Window.Canvas_Uninstall);
            Window.Canvas_Uninstall_ExecuteButton.Content = Details.ExecuteButtonString();
        }

        private UninstallDetails CollectUninstallDetails()
        {
            return new UninstallDetails
                   {
                       CheckedReasons = Window.Canvas_Uninstall_CheckboxesStackPanel.Children.OfType<CheckBox>()
                                              .Where(c => c.IsChecked == true)
                                              .Select(c => c.Name.Replace(CheckBoxPrefix, string.Empty))
                                              .ToList(),
                       OtherReason = Window.Canvas_Uninstall_SomeOtherReasonTextBox.Text,
                       EmailForSupport = Window.Canvas_Uninstall_LeaveYourEmail.Text
                   };
        }

        /// <summary>
        /// The cleaners are prepared while the registry is still intact, and run after the engine
        /// has removed the packages.
        /// </summary>
        private void Execute()
        {
            var uninstallDetails = CollectUninstallDetails();

            Window.Canvas_Uninstall_CheckboxesStackPanel.IsEnabled = false;

            BootstrapperAdapterV2.Instance.Telemetry.MarkScenarioStart();

            uninstallDetails.Async_Submit_Uninstallation();

            ThreadPool.QueueUserWorkItem(state =>
                                         {
                                             SmartUninstallerManager.Instance.PrepareUninstaller();
                                             Office365_TextPredictions_Manager.Instance.Notify_Removal();

                                             BootstrapperAdapterV2.Instance.Async_ExecuteScenario(OnProgress, OnSuccess, OnAbort);
                                         });
        }

        private void OnProgress(double progress)
        {
            Details.ProgressValue = (int) progress;

            Window.CrossThreadExecute(() => Window.Canvas_Uninstall_CheckboxesStackPanel_ProcessingTextBlock.Text = Details.ExecutionProgressString((int) progress));
        }

        private void OnSuccess()
        {
            ThreadPool.QueueUserWorkItem(state =>
                                         {
                                             SmartUninstallerManager.Instance.RunFullRemoval();

                                             Window.CrossThreadExecute(() => Window.SlideInsideNewCanvas(Window.Canvas_UninstallationCompleted));
                                         });
        }

        private void OnAbort(AbortReason reason)
        {
            Window.CrossThreadExecute(() => Window.SetAbortStatus(reason));
        }
    }
}
