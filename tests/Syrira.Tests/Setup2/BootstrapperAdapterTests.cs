namespace Syrira.Tests.Setup2
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using Microsoft.Win32;

    using Syrira.Applications.ControlCenter2.Startup;
    using Syrira.Deployment.Wix.Setup2.Bootstrapper;
    using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
    using Syrira.Deployment.Wix.Setup2.FileMessaging;
    using Syrira.Infra.CommonUtilities;
    using Syrira.Infra.PortableLibrary;
    using Syrira.Infra.PortableLibrary.CoreExtensions;
    using Syrira.Stubs.WixEngine;

    using WixBootstrapperApplicationWrapper;

    using Xunit;

    [Collection("Setup2 machine state")]
    public class BootstrapperAdapterTests : IDisposable
    {
        private readonly string dataDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Database");
        private readonly List<double> progress = new List<double>();
        private readonly List<AbortReason> aborts = new List<AbortReason>();
        private readonly ManualResetEventSlim ended = new ManualResetEventSlim();
        private bool succeeded;

        public BootstrapperAdapterTests()
        {
            // The installer's file messages go beside this data folder.
            Directory.CreateDirectory(dataDir);
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Syrira").SetValue("SyriraDatadir", dataDir);
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Syrira", false);
            Directory.Delete(Path.GetDirectoryName(dataDir), true);
        }

        /// <summary>Installer 6.1 on a fresh adapter, as burn starts it; "package" marks Syrira present.</summary>
        private static StandInBootstrapperEngine Start(LaunchAction action, string existing = null, string commandLine = "")
        {
            BootstrapperAdapterV2.Instance = (BootstrapperAdapterV2) Activator.CreateInstance(typeof(BootstrapperAdapterV2), true);
            BootstrapperEditionServices.Instance = (BootstrapperEditionServices) Activator.CreateInstance(typeof(BootstrapperEditionServices), true);

            var engine = StandInBootstrapperEngine.Attach(new SyriraBootstrapperApplication(), action, commandLine);
            engine.App.Engine.StringVariables["WixBundleVersion"] = "6.1.0.0";
            engine.Packages["Syrira"] = existing == "package" ? PackageState.Present : PackageState.Absent;
            if (existing != null && existing != "package")
                engine.RelatedBundles.Add(Version.Parse(existing));

            BootstrapperAdapterLogger.ConnectAppToLogger(engine.App);
            BootstrapperAdapterV2.Instance.ConnectBootstrapper(engine.App);
            return engine;
        }

        private void Execute()
        {
            BootstrapperAdapterV2.Instance.Async_ExecuteScenario(p => { lock (progress) progress.Add(p); },
                                                                 () => { succeeded = true; ended.Set(); },
                                                                 r => { lock (aborts) aborts.Add(r); ended.Set(); });
        }

        [Fact]
        public void BurnLoadsTheStartClassNamedByBootstrapperCoreConfig()
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BootstrapperCore.config") };
            var host = (HostSection) ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("wix.bootstrapper/host");
            var typeFromAssembly = typeof(BootstrapperApplicationFactory).GetMethod("GetBootstrapperApplicationTypeFromAssembly", BindingFlags.NonPublic | BindingFlags.Static);

            Assert.Equal(typeof(SyriraBootstrapperApplication), typeFromAssembly.Invoke(null, new object[] { host.AssemblyName }));
        }

        [Theory]
        [InlineData(null, LaunchAction.Install, InstallationScenario.FirstTimeInstallation)]
        [InlineData("6.0.0.0", LaunchAction.Install, InstallationScenario.UpgradeExistingInstallation)]
        [InlineData("7.0.0.0", LaunchAction.Install, InstallationScenario.DowngradeExistingInstallation)]
        [InlineData("package", LaunchAction.Install, InstallationScenario.CurrentVersionIsTheLatestOne)]
        [InlineData("package", LaunchAction.Uninstall, InstallationScenario.Uninstall)]
        public void DetectsScenarioFromEngine(string existing, LaunchAction action, InstallationScenario expected)
        {
            var engine = Start(action, existing);

            Assert.Equal(expected, BootstrapperAdapterV2.Instance.InstallationMetadata.InstallationScenario);
            Assert.Equal(new[] { "Detect" }, engine.Calls);
            var log = SyriraFileMessaging.LoadFileMessage<Json_InstallerCollectedData>(SyriraComponent.ClientInstaller, SyriraMessageTitle.InstallerLog);
            Assert.Equal(expected.ToString(), log.InstallationScenario);
        }

        [Fact]
        public void CommandLineOptionsAreReadForBusinessEditionOnly()
        {
            var engine = Start(LaunchAction.Install);
            engine.App.Engine.NumericVariables["SyriraEditionID"] = (long) SyriraEditionType.Business;
            var arguments = new[] { "silent", @"network=\\Srv\Share", "LicenceKey=AbC-1", "manager=yes", "enterkey=1", "other=1", "verbose" };

            var items = arguments.SafeExtractCommandLineItems();

            Assert.Equal(5, items.Count);
            Assert.Equal("true", items[BootstrapperCmdArgument.IsInSilentMode]);
            Assert.Equal(@"\\Srv\Share", items[BootstrapperCmdArgument.NetworkPath]);
            Assert.Equal("AbC-1", items[BootstrapperCmdArgument.LicenseKey]);
            Assert.Equal("False", items[BootstrapperCmdArgument.IsManagerAccount]);
            Assert.Equal("True", items[BootstrapperCmdArgument.EnterKey]);

            BootstrapperEditionServices.Instance = (BootstrapperEditionServices) Activator.CreateInstance(typeof(BootstrapperEditionServices), true);
            engine.App.Engine.NumericVariables["SyriraEditionID"] = (long) SyriraEditionType.Professional;
            Assert.Null(arguments.SafeExtractCommandLineItems());
        }

        [Fact]
        public void BusinessInstallHandsTheOptionsReadOnToTheControlCenter()
        {
            var network = Path.Combine(Path.GetDirectoryName(dataDir), "Network");
            var commandLine = "sound=1 enterkey=1 manager=1 network=" + network;
            var engine = Start(LaunchAction.Install, null, commandLine);
            engine.App.Engine.NumericVariables["SyriraEditionID"] = (long) SyriraEditionType.Business;

            // Command.GetCommandLineArgs needs shell32, so here the engine's command line is read
            // through the manager's parser.
            var items = commandLine.Split(' ').SafeExtractCommandLineItems();
            var options = BootstrapperAdapterV2.Instance.CommandLine;
            options.NetworkPath = items.SafeGetValue(BootstrapperCmdArgument.NetworkPath);
            options.ActivateSoundAssistance = items.SafeGetBooleanValue(BootstrapperCmdArgument.ActivateSoundAssistance);
            options.IsManagerAccount = items.SafeGetBooleanValue(BootstrapperCmdArgument.IsManagerAccount);
            options.AcceptPredictionsWithEnter = items.SafeGetBooleanValue(BootstrapperCmdArgument.EnterKey);

            Execute();

            Assert.True(ended.Wait(10000));
            Assert.True(succeeded);
            ControlCenterInitConfig config;
            Assert.True(ControlCenterInitLoader.Instance.TryLoad(out config));
            Assert.True(config.AgreeToPrivacyPolicy);
            Assert.True(config.ActivateSoundAssistance);
            Assert.True(config.AcceptPredictionsUsingEnterKey);
            Assert.True(config.IsManagerAccount);
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Syrira"))
                Assert.Equal(network, key.GetValue("SyriraSepPath"));
        }

        [Fact]
        public void InstallRunsToSuccessWithProgressUpTo100()
        {
            var engine = Start(LaunchAction.Install, "6.0.0.0");

            Execute();

            Assert.True(ended.Wait(10000));
            Assert.True(succeeded);
            Assert.Empty(aborts);
            Assert.Equal(new[] { "Detect", "Plan Install", "Apply" }, engine.Calls);
            Assert.Equal(RequestState.Absent, Assert.Single(engine.RelatedBundleRequests));
            Assert.Equal(PackageState.Present, engine.Packages["Syrira"]);
            lock (progress)
            {
                Assert.All(progress, p => Assert.InRange(p, 0, 100));
                Assert.Equal(100, progress.Max());
            }
        }

        [Fact]
        public void FailedApplyAbortsOnceWithError()
        {
            var engine = Start(LaunchAction.Install);
            engine.FailAtStep = 3;

            Execute();

            Assert.True(ended.Wait(10000));
            Thread.Sleep(300);
            Assert.Equal(AbortReason.Error, Assert.Single(aborts));
            Assert.Equal(PackageState.Absent, engine.Packages["Syrira"]);
        }

        [Fact]
        public void CancelAbortsWithUserCancel()
        {
            var engine = Start(LaunchAction.Install);
            engine.ApplySteps = 50;

            Execute();
            var cancel = Task.Run(() => BootstrapperAdapterV2.Instance.Blocking_CancelScenario());

            Assert.True(cancel.Wait(10000));
            Assert.True(ended.Wait(10000));
            Assert.Equal(AbortReason.UserCancel, Assert.Single(aborts));
            Assert.Equal(ScenarioExecutionState.CancellationAccepted, BootstrapperAdapterV2.Instance.ExecutionState);
            Assert.False(succeeded);
        }

        [Fact]
        public void CancelBeforeAnyProgressIsAcceptedWithoutRetry()
        {
            var engine = Start(LaunchAction.Install);
            engine.FailAtStep = 1;
            engine.StepMilliseconds = 500;

            Execute();
            var cancel = Task.Run(() => BootstrapperAdapterV2.Instance.Blocking_CancelScenario());

            Assert.True(cancel.Wait(10000));
            Assert.True(ended.Wait(10000));
            Assert.Equal(AbortReason.UserCancel, Assert.Single(aborts));
            Assert.Equal(new[] { "Detect", "Plan Install", "Apply" }, engine.Calls);
        }
    }
}
