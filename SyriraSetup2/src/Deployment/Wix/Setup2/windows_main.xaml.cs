/*
 * Code-behind for the setup's main window, which shows one canvas at a time for each stage. The
 * constructor creates the install-or-upgrade and uninstall controllers with this window; once the
 * window is loaded, silent mode clicks the execute button for the current scenario.
 * SetActiveCanvas switches screens directly, while SlideInsideNewCanvas animates from
 * ActiveCanvas, so ActiveCanvas must already be set before the first slide. The abort and start
 * screens are reached through SetAbortStatus and StartSyrira.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Syrira.Deployment.Wix.Setup2.Bootstrapper;
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Deployment.Wix.Setup2.Controllers;
using Syrira.Deployment.Wix.Setup2.Controllers.Install;
using Syrira.Deployment.Wix.Setup2.Controllers.Uninstall;
using Syrira.Deployment.Wix.Setup2.FileMessaging;
using Syrira.Deployment.Wix.Setup2.SmartUninstaller.Core;
using Syrira.Deployment.Wix.Setup2.Utilities;
using Microsoft.Win32;
using WixBootstrapperApplicationWrapper;
using Syrira.Infra.PortableLibrary.CoreExtensions;
using Syrira.Applications.ControlCenter2.Controllers;

namespace Syrira.Deployment.Wix.Setup2
{
    /// <summary>
    /// Interaction logic for windows_main.xaml
    /// </summary>
    public partial class Windows_Main : Window
    {
        /// <summary>
        /// Holds the two controllers created in the constructor.
        /// </summary>
        List<object> Controllers = new List<object>();

        public Windows_Main()
        {
            InitializeComponent();

            Controllers.Add(InstallOrUpgradeMainController.Create(this));
            Controllers.Add(UninstallMainController.Create(this));

            // Wire waits for Loaded so the automatic click in silent mode happens only once the
            // window and its buttons are loaded.
            this.Loaded += (sender, args) =>
            {
                Wire();
            };
        }

        void Wire()
        {
            // Outside silent mode nothing is clicked; the user drives the screens.
            if (!BootstrapperAdapterV2.Instance.CommandLine.IsInSilentMode)
            {
                return;
            }

            // Raising Click runs the same handlers a user's click would, on the scenario's screen.
            var executeButton = BootstrapperAdapterV2.Instance.InstallationMetadata.InstallationScenario == InstallationScenario.Uninstall
                                    ? Window.Canvas_Uninstall_ExecuteButton
                                    : Window.Canvas_InstallOrUpgrade_ExecuteButton;
            executeButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }


        public Canvas ActiveCanvas { get; set; }


        /// <summary>
        /// Reads ActiveCanvas as the canvas to slide out, so it throws if no canvas was made active
        /// beforehand.
        /// </summary>
        public void SlideInsideNewCanvas(Canvas newCanvas)
        {
            ActiveCanvas.SlideOutside(this);
            newCanvas.SlideInside(this);

            // ActiveCanvas still points at the old canvas here; reassigning it before these lines
            // would disable the new canvas instead.
            ActiveCanvas.IsEnabled = false;
            newCanvas.IsEnabled = true;
            ActiveCanvas = newCanvas;
        }

        /// <summary>
        /// Switches screens at once without animation, and is how ActiveCanvas gets its first
        /// value.
        /// </summary>
        public void SetActiveCanvas(Canvas canvas)
        {
            ActiveCanvas = canvas;

            foreach (var c in WindowCanvas.Children)
            {
                if (c is Canvas)
                {
                    var cnv = c as Canvas;

                    // Only visible canvases become Hidden; a collapsed one stays collapsed, and
                    // every canvas child is disabled either way.
                    if (cnv.Visibility == Visibility.Visible)
                    {
                        cnv.Visibility = Visibility.Hidden;
                    }

                    cnv.IsEnabled = false;
                }
            }

            // The chosen canvas is enabled and shown last, after the loop has disabled it along
            // with the others.
            canvas.IsEnabled = true;

            canvas.Visibility = Visibility.Visible;
        }

        void Canvas_InstallOrUpgrade_EulaButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The view is recorded before the legal text window opens.
            InstallerLogger.Instance.MarkViewedEULA();
            Window_LegalInfo.Eula();
        }

        void Canvas_InstallOrUpgrade_PrivacyPolicyButton_OnClick(object sender, RoutedEventArgs e)
        {
            InstallerLogger.Instance.MarkViewedPrivacyPolicy();
            Window_LegalInfo.PrivacyPolicy();
        }

        /// <summary>
        /// A cancel asks whether it really was the user; an error offers the download page and a
        /// support request at once.
        /// </summary>
        public void SetAbortStatus(AbortReason reason)
        {
            // For UserCancel, the two by-the-user elements are shown and WasntAbortedByMe is
            // collapsed; any other reason reverses all three.
            var byTheUser = reason == AbortReason.UserCancel ? Visibility.Visible : Visibility.Collapsed;

            Canvas_InstallationAborted_InstallationAbortedByTheUser.Visibility = byTheUser;
            Canvas_InstallationAborted_InstallationAbortedByTheUser_NoItDidnt.Visibility = byTheUser;
            Canvas_InstallationAborted_WasntAbortedByMe.Visibility = reason == AbortReason.UserCancel ? Visibility.Collapsed : Visibility.Visible;

            SlideInsideNewCanvas(Canvas_InstallationAborted);
        }

        public void StartSyrira()
        {            
            // The installer's end is recorded before the start screen is shown.
            InstallerLogger.Instance.MarkInstallerEnd();

            Window.SlideInsideNewCanvas(Window.Canvas_StartSyrira);

            // The Start button fades in from zero opacity, and Syrira is launched only in the
            // callback after the fade.
            Canvas_StartSyrira_ExecuteButton.Opacity = 0;
            Canvas_StartSyrira_ExecuteButton.FadeInAndOut(1.5, false, true, () =>
            {
                // Runs as the fade's completion callback, so Syrira is launched only after the
                // button's animation ends.
                StartSyrira_SubController.StartSyrira(this);
            });
        }

        
    }
}
