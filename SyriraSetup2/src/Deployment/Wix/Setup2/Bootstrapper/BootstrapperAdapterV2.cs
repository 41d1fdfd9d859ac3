/*
 * Drives a WiX bootstrapper engine on behalf of the setup UI. ConnectBootstrapper stores the
 * engine application, detects the installation metadata and reads the command line.
 * Async_ExecuteScenario subscribes to the engine events and starts planning. PlanComplete then
 * starts Apply, Progress feeds the virtual progress and telemetry, and ApplyComplete chooses
 * between a retry, an abort, a cancellation and success, reporting through the caller's callbacks.
 * ExecutionState is shared between the UI thread, which asks to cancel, and the engine callbacks,
 * and CancallationCoordinator keeps Blocking_CancelScenario waiting until an ApplyComplete accepts
 * the cancellation.
 */
using System;
using System.Threading;
using System.Windows.Threading;
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Deployment.Wix.Setup2.FileMessaging;
using Syrira.Infra.PortableLibrary.CoreExtensions;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Syrira.Deployment.Wix.Setup2.Bootstrapper
{
    public class BootstrapperAdapterV2
    {
        #region Properties

        /// <summary>
        /// The shared instance that other classes use to reach App, for example when reading the
        /// command line and when detecting the scenario.
        /// </summary>
        public static volatile BootstrapperAdapterV2 Instance = new BootstrapperAdapterV2();

        internal BootstrapperApplication App { get; set; }

        /// <summary>
        /// The Windows_Main given to SetWindow, held as its WindowsBase type so that the adapter
        /// loads where WPF is missing (Mono).
        /// </summary>
        internal DispatcherObject Window { get; set; }

        internal readonly BootstrapperTelemetryManager Telemetry = BootstrapperTelemetryManager.Create();

        internal readonly BootstrapperSmartErrorManager SmartError = BootstrapperSmartErrorManager.Create();

        internal readonly BootstrapperCommandLineManager CommandLine = BootstrapperCommandLineManager.Create();

        /// <summary>
        /// 5.5 minutes gives 330 virtual steps, each engine progress event adding seven.
        /// </summary>
        internal BoostrapperVirtualProgressManager VirtualProgress = BoostrapperVirtualProgressManager.Create(TimeSpan.FromMinutes(5.5));

        internal InstallationDetails InstallationMetadata { get; set; }

        internal ScenarioExecutionState ExecutionState { get; private set; }

        /// <summary>
        /// Limits the retry for an apply that made no progress to a single attempt.
        /// </summary>
        private bool AlreadyTriedAgain { get; set; }

        /// <summary>
        /// Set when the engine reports an elevation error, which rules out the retry.
        /// </summary>
        private bool TheUserDeniedAdminPermissions { get; set; }

        /// <summary>
        /// Starts unsignalled, so Blocking_CancelScenario blocks until AcceptCancellation sets it.
        /// </summary>
        private readonly AutoResetEvent CancallationCoordinator = new AutoResetEvent(false);

        #endregion

        #region CTOR

        private BootstrapperAdapterV2()
        {
        }

        #endregion

        /// <summary>
        /// Must run before the other members, because ReadCommandLineArgs and scenario detection
        /// both read App through Instance, and Async_ExecuteScenario needs InstallationMetadata.
        /// </summary>
        internal InstallationDetails ConnectBootstrapper(BootstrapperApplication application)
        {
            App = application;

            InstallationMetadata = BootstrapperMetadataFinder.DetectInstallationMetadata();

            CommandLine.ReadCommandLineArgs();

            InstallerLogger.Instance.MarkScenarioEvaluated();

            return InstallationMetadata;
        }

        internal void SetWindow(Windows_Main window)
        {
            Window = window;
        }

        internal void SetWindow_Debug(Windows_Main window)
        {
            Window = window;

            // Debug path: the metadata is mocked instead of detected from the engine.
            InstallationMetadata = BootstrapperMocker.Instance.MockInstallationDetails();
        }

        internal void Async_ExecuteScenario(Action<double> progressEventHandler
                                            , Action successEventHandler
                                            , Action<AbortReason> abortedOrErrorEventHandler)
        {
            try
            {
                // Set before the mock check, so IsExecutingProperly reports true in mock mode too.
                ExecutionState = ScenarioExecutionState.Executing;

                if (BootstrapperMocker.Instance.IsInMockMode)
                {
                    // Mock mode returns before any engine event is wired or planned.
                    BootstrapperMocker.Instance.ExecuteScenario(progressEventHandler, successEventHandler, abortedOrErrorEventHandler);
                    return;
                }

                "BootstrapperAdapterV2: Scenario = {0} --> STARTED".SafeFormat(InstallationMetadata.InstallationScenario).WixLogInfo();

                App.SetVariable_InstallationFolder(InstallationMetadata.SyriraInstallationPath);

                // Every related bundle is planned as absent.
                App.PlanRelatedBundle += (sender, args) => { args.State = RequestState.Absent; };

                // Errors are shown as they arrive, and an elevation denial is remembered for the
                // zero-progress check in ApplyComplete.
                App.Error += (sender, args) =>
                             {
                                 if (args.ErrorType == ErrorType.Elevate)
                                     TheUserDeniedAdminPermissions = true;

                                 // The abort is reported once, by the ApplyComplete that follows.
                                 SmartError.SmartDisplayErrorToUser(args);
                             };

                WireProgressHandling(progressEventHandler);

                WireExecutionChain(progressEventHandler
                                   , successEventHandler
                                   , abortedOrErrorEventHandler
                    );


                // Downgrade and CurrentVersionIsTheLatestOne start no Plan, so the wired chain
                // never runs for them.
                switch (InstallationMetadata.InstallationScenario)
                {
                    case InstallationScenario.FirstTimeInstallation:
                    case InstallationScenario.UpgradeExistingInstallation:
                        App.Engine.Plan(LaunchAction.Install);
                        break;

                    case InstallationScenario.Uninstall:
                        App.Engine.Plan(LaunchAction.Uninstall);
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception is shown and the virtual progress is stopped, but
                // abortedOrErrorEventHandler is not called on this path.
                SmartError.SmartDisplayErrorToUser("Got Exception in Scenario Execution. Details={0}".SafeFormat(ex.ToString()));

                VirtualProgress.MarkCompletion(CompletionState.AbortOrError);
            }
        }

        private void WireExecutionChain(Action<double> progressEventHandler, Action successEventHandler, Action<AbortReason> abortedOrErrorEventHandler)
        {
            App.PlanComplete += (sender, args) =>
                                {
                                    // Builds the progress thread before Apply, so the first engine
                                    // Progress event can start it.
                                    VirtualProgress.Initialize(progressEventHandler);

                                    App.Engine.Apply(IntPtr.Zero);
                                };

            // The checks run in a fixed order of zero progress, errors, cancellation and then
            // success, and each path that reports returns early so the callbacks fire once.
            App.ApplyComplete += (sender, args) =>
                                 {
                                     #region Security Software Detection

                                     // An install or upgrade that ended with no reported progress
                                     // is taken as blocked by security software, unless the user
                                     // asked to cancel it (handled below).
                                     if (Telemetry.GetMaxProgressValue() == 0 && InstallationMetadata.InstallationScenario.IsFreshOrUpgradedInstallation()
                                         && ExecutionState != ScenarioExecutionState.RequestedCancellation)
                                     {
                                         // One retry after five seconds; the return skips all
                                         // reporting, and the ApplyComplete that follows the
                                         // second Apply is evaluated again with AlreadyTriedAgain
                                         // set.
                                         if (!AlreadyTriedAgain && !TheUserDeniedAdminPermissions)
                                         {
                                             "BootstrapperAdapterV2|ApplyComplete: TRYING AGAIN Due to SECURITY SOFTWARE".WixLogError();

                                             AlreadyTriedAgain = true;

                                             Thread.Sleep(5000);

                                             App.Engine.Apply(IntPtr.Zero);

                                             return;
                                         }

                                         "BootstrapperAdapterV2|ApplyComplete: ERROR - Made ZERO Progress".WixLogError();

                                         Telemetry.MarkScenarioEnd();

                                         // A second zero-progress result is reported to the UI as
                                         // a user cancel, not as an error.
                                         abortedOrErrorEventHandler?.Invoke(AbortReason.UserCancel);

                                         VirtualProgress.MarkCompletion(CompletionState.AbortOrError);

                                         return;
                                     }

                                     #endregion

                                     #region Error Handling

                                     // An apply that ends with errors after a cancel request is
                                     // treated as the accepted cancellation, not as a failure.
                                     if (args.HasApplyCompletedWithErrors())
                                     {
                                         if (ExecutionState == ScenarioExecutionState.RequestedCancellation)
                                         {
                                             AcceptCancellation();

                                             abortedOrErrorEventHandler?.Invoke(AbortReason.UserCancel);
                                         }
                                         else
                                         {
                                             "BootstrapperAdapterV2|ApplyComplete: ERROR - Completed with ERRORS".WixLogError();

                                             SmartError.SmartDisplayErrorToUser(args);

                                             abortedOrErrorEventHandler?.Invoke(AbortReason.Error);
                                         }

                                         VirtualProgress.MarkCompletion(CompletionState.AbortOrError);
                                         return;
                                     }

                                     #endregion

                                     #region Cancellation Handling

                                     // Covers a requested cancellation whose apply still finished
                                     // without errors.
                                     if (ExecutionState == ScenarioExecutionState.RequestedCancellation)
                                     {
                                         AcceptCancellation();

                                         abortedOrErrorEventHandler?.Invoke(AbortReason.UserCancel);

                                         VirtualProgress.MarkCompletion(CompletionState.AbortOrError);

                                         return;
                                     }

                                     #endregion

                                     // Success path: telemetry and the UI are both moved to 100
                                     // before the success callback.
                                     Telemetry.MarkScenarioEnd();
                                     Telemetry.MarkScenarioProgress(100);
                                     progressEventHandler(100.0);

                                     // Before success, so the Control Center that the success screen
                                     // starts finds the options handed on.
                                     if (InstallationMetadata.InstallationScenario.IsFreshOrUpgradedInstallation())
                                         CommandLine.HandOnCommandLineArgs();

                                     successEventHandler?.Invoke();

                                     VirtualProgress.MarkCompletion(CompletionState.Success);

                                     // Completed is set only after the callbacks, so
                                     // IsExecutingProperly stays true while they run.
                                     ExecutionState = ScenarioExecutionState.Completed;

                                     "BootstrapperAdapterV2|ApplyComplete: Scenario = {0} --> COMPELTED".SafeFormat(InstallationMetadata.InstallationScenario.ToString()).WixLogError();
                                 };
        }

        /// <summary>
        /// Releases the thread blocked in Blocking_CancelScenario; it runs only from the
        /// ApplyComplete cancellation paths.
        /// </summary>
        private void AcceptCancellation()
        {
            "User Cancellation was ACCEPTED".WixLogInfo();

            ExecutionState = ScenarioExecutionState.CancellationAccepted;

            Telemetry.MarkScenarioEnd();

            CancallationCoordinator.Set();
        }

        private void WireProgressHandling(Action<double> progressEventHandler)
        {
            App.Progress += (sender, args) =>
                            {
                                // Each engine progress event advances the virtual bar as well as
                                // recording the real percentage.
                                VirtualProgress.MarkBootstrapperProgress();

                                Telemetry.MarkScenarioProgress(args.OverallPercentage);

                                // Cancelling through the event result asks the engine to stop, and
                                // the outcome then arrives as an ApplyComplete.
                                if (ExecutionState == ScenarioExecutionState.RequestedCancellation)
                                    args.Result = Result.Cancel;
                            };
        }

        /// <summary>
        /// Returns only after an ApplyComplete takes a cancellation path and calls
        /// AcceptCancellation; a repeated request returns at once without waiting.
        /// </summary>
        internal void Blocking_CancelScenario()
        {
            if (ExecutionState == ScenarioExecutionState.RequestedCancellation)
                return;

            ExecutionState = ScenarioExecutionState.RequestedCancellation;

            CancallationCoordinator.WaitOne();
            CancallationCoordinator.Close();
            CancallationCoordinator.Dispose();
        }

        /// <summary>
        /// False as soon as an error has been shown or the state has left Executing, including
        /// after a successful completion.
        /// </summary>
        public bool IsExecutingProperly()
        {
            if (SmartError.HasErrorBeenShownToUser())
                return false;

            if (ExecutionState != ScenarioExecutionState.Executing)
                return false;

            return true;
        }
    }
}
