namespace Syrira.Tests.ControlCenter
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;

    using Syrira.Adapter.CentralWcfConnector.Clients;
    using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
    using Syrira.Applications.ControlCenter3.Core.Managers.DeepLink;
    using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
    using Syrira.Applications.ControlCenter3.Core.Managers.Privacy;
    using Syrira.Applications.ControlCenter3.Core.Managers.Processes;
    using Syrira.Applications.ControlCenter3.Core.Managers.TrayProgressBar;
    using Syrira.Data.ConfigurationDB;
    using Syrira.Data.ConfigurationDB.CustomMade;
    using Syrira.Infra.CommonUtilities;
    using Syrira.Infra.PortableLibrary;

    using Xunit;

    public class ConfigurationJobsTests : IDisposable
    {
        private readonly CentralServiceFixture mCentral = new CentralServiceFixture();

        public void Dispose()
        {
            mCentral.Dispose();
        }

        [Fact]
        public void ConfigManager_InitializeTakesEditionAndUpdatesReachTheServiceWithEvents()
        {
            AdapterPeripheralsWcfClient.Instance.SetMasterConfiguration(new V2_Configuration_Master { Meta_SyriraEditionType = (int)SyriraEditionType.Professional });
            ConfigManager.Instance.Initialize();
            Assert.Equal(SyriraEditionType.Professional, ConfigManager.Instance.Edition);
            Assert.Equal("Professional", ConfigManager.Instance.BrandedEditionString());

            var raised = new List<string>();
            Action<V2_Configuration_Master> onMaster = m => raised.Add("master");
            Action<V2_Configuration_Interface> onInterface = i => raised.Add("interface");
            ConfigManager.Instance.OnConfigUpdate_Master += onMaster;
            ConfigManager.Instance.OnConfigUpdate_Interface += onInterface;
            try
            {
                var master = ConfigManager.Instance.Master;
                master.General_SendStatisticalAndUsageData = true;
                Assert.True(ConfigManager.Instance.UpdateMaster(master, broadcastChanges: true));
                Assert.True(ConfigManager.Instance.UpdateInterface(new V2_Configuration_Interface { IsSoundAssistanceEnabled = true }, broadcastChanges: false));
                Assert.True(ConfigManager.Instance.UpdateVersion(new V2_Configuration_Version { Syrira_VersionNumber = 4.2 }));
            }
            finally
            {
                ConfigManager.Instance.OnConfigUpdate_Master -= onMaster;
                ConfigManager.Instance.OnConfigUpdate_Interface -= onInterface;
            }

            Assert.Equal(new[] { "master" }, raised);
            Assert.True(AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration().General_SendStatisticalAndUsageData);
            Assert.True(ConfigManager.Instance.Interface.IsSoundAssistanceEnabled);
            Assert.Equal(4.2, ConfigManager.Instance.Version.Syrira_VersionNumber);
        }

        [Fact]
        public void PrivacyFlag_FollowsTheUsageDataSetting()
        {
            var master = new V2_Configuration_Master { General_SendStatisticalAndUsageData = true, Meta_LastAgreedPrivacyPolicyVersion = 20200406 };
            AdapterPeripheralsWcfClient.Instance.SetMasterConfiguration(master);
            PrivacyIndicatorManager.Instance.EnsurePrivacyFlag();
            Assert.Equal(20200406, SyriraFileMessaging.LoadFileMessage<FMSyriraPrivacyInstance>(SyriraComponent.ControlCenter, SyriraMessageTitle.PrivacyIndicator).AgreedVersion);
            Assert.StartsWith(mCentral.Root, SyriraFileMessaging.FileMessagingDirectory());

            master.General_SendStatisticalAndUsageData = false;
            AdapterPeripheralsWcfClient.Instance.SetMasterConfiguration(master);
            PrivacyIndicatorManager.Instance.EnsurePrivacyFlag();
            Assert.False(SyriraFileMessaging.IsFileMessageExists(SyriraComponent.ControlCenter, SyriraMessageTitle.PrivacyIndicator));
        }

        [Fact]
        public void SignalFile_RaisesItsEventAndTrayProgressFollowsTheService()
        {
            var signalled = new ManualResetEventSlim();
            int shutdowns = 0;
            Action onShutdown = () => Interlocked.Increment(ref shutdowns);
            SignalsFileSystemWatcher.Instance.RequestedOnDemandNotificationsCheck += signalled.Set;
            SignalsFileSystemWatcher.Instance.RequestedTheCurrentInstanceOfControlCenterToShutdown += onShutdown;
            SignalsFileSystemWatcher.Instance.Start();
            var changed = new List<double>();
            var completed = new ManualResetEventSlim();
            TrayProgressBarManager.Instance.ProgressChanged += e => { lock (changed) changed.Add(e.ProgressPercentageValue); };
            TrayProgressBarManager.Instance.ProgressCompleted += completed.Set;
            try
            {
                File.WriteAllText(Path.Combine(SyriraPathExtensions.SignalFiles_BaseDirectory(), CrossAppSignallingServices.Signal_RequestTheCurrentInstanceToAvoidShutdown), "1");
                File.WriteAllText(Path.Combine(SyriraPathExtensions.SignalFiles_BaseDirectory(), CrossAppSignallingServices.Signal_RequestOnNotificationCheck), "1");
                Assert.True(signalled.Wait(TimeSpan.FromSeconds(10)));
                Thread.Sleep(1000);
                Assert.Equal(0, shutdowns);
                File.WriteAllText(Path.Combine(SyriraPathExtensions.SignalFiles_BaseDirectory(), CrossAppSignallingServices.Signal_RequestTheCurrentInstanceOfControlCenterToShutdown), "1");
                Assert.True(SpinWait.SpinUntil(() => shutdowns == 1, TimeSpan.FromSeconds(10)));

                AdapterPeripheralsWcfClient.Instance.SetProgress("Learning", 1, 4);
                TrayProgressBarManager.Instance.Start();
                SpinWait.SpinUntil(() => { lock (changed) return changed.Contains(25); }, TimeSpan.FromSeconds(10));
                AdapterPeripheralsWcfClient.Instance.StopProgress();
                TrayProgressBarManager.Instance.OnDemandProgressSync();
                Assert.True(completed.Wait(TimeSpan.FromSeconds(10)));
                lock (changed) Assert.Contains(25.0, changed);
            }
            finally
            {
                TrayProgressBarManager.Instance.Shutdown();
                SignalsFileSystemWatcher.Instance.Shutdown();
                SignalsFileSystemWatcher.Instance.RequestedOnDemandNotificationsCheck -= signalled.Set;
                SignalsFileSystemWatcher.Instance.RequestedTheCurrentInstanceOfControlCenterToShutdown -= onShutdown;
            }
        }

        [Fact]
        public void DeepLink_APassWithNoRecentDocumentsLeavesAProgressFileThatEndsTheWait()
        {
            AdapterPeripheralsWcfClient.Instance.SetMasterConfiguration(new V2_Configuration_Master
            {
                Meta_SyriraEditionType = (int)SyriraEditionType.Professional,
                General_LetSyriraAccessRecentDocumentsAndEmails = true
            });
            ConfigManager.Instance.Initialize();
            string progressFolder = ControlCenterFileSystemManager.Instance.GetWriteableDeepLinkProgressFolderAppDataPath();

            DeepLinkManager.Instance.RunDeepLink();

            Assert.True(SpinWait.SpinUntil(() => DeepLinkManager.Instance.HowMuchTimeRequiredForWordDocumentsToCompleteInSeconds() == 0, TimeSpan.FromSeconds(20)));
            Assert.StartsWith(mCentral.Root, progressFolder);
            Assert.Equal(".", File.ReadAllText(Path.Combine(progressFolder, "progress_0.txt")));
        }

        [Fact]
        public void ProcessChecks_SeeTheCentralServiceAndASecondControlCenterByProcessName()
        {
            var running = new List<Process>();
            Action<SyriraProcessName> run = name =>
            {
                // A program of the product's process name: a copy of sleep in the test's folder.
                string program = Path.Combine(mCentral.Root, SyriraConsts.ProcessName(name));
                if (!File.Exists(program))
                {
                    File.Copy("/bin/sleep", program);
                }
                running.Add(Process.Start(program, "60"));
            };
            try
            {
                Assert.False(ProcessesUtility.Instance.IsCentralServiceRunning());
                run(SyriraProcessName.CentralService);
                Assert.True(ProcessesUtility.Instance.IsCentralServiceRunning());

                run(SyriraProcessName.ControlCenter);
                Assert.False(ProcessesUtility.Instance.IsAnotherControlCenterAlreadyRunning());
                run(SyriraProcessName.ControlCenter);
                Assert.True(ProcessesUtility.Instance.IsAnotherControlCenterAlreadyRunning());
            }
            finally
            {
                running.ForEach(p => p.Kill());
            }
        }
    }
}
