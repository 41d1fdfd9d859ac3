namespace Syrira.Tests.ControlCenter
{
    using System;
    using System.IO;
    using System.Threading;

    using Syrira.Adapter.CentralWcfConnector.Clients;
    using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
    using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
    using Syrira.Applications.ControlCenter3.Core.Managers.UninstallBuilder;
    using Syrira.Data.ConfigurationDB;
    using Syrira.Data.ConfigurationDB.CustomMade;
    using Syrira.Data.UserDB;
    using Syrira.Infra.CommonExtensions;
    using Syrira.Infra.CommonUtilities;
    using Syrira.Infra.CommonUtilities.Metadata;
    using Syrira.Model.ExperienceDataTypes.Generation3.User;
    using Syrira.Stubs.Servers.CentralService;

    using Xunit;

    public class PostInstallationAndUninstallTests : IDisposable
    {
        private readonly CentralServiceFixture mCentral = new CentralServiceFixture();

        public void Dispose()
        {
            mCentral.Dispose();
        }

        [Fact]
        public void FirstInstallOfBusinessEdition_StampsDatesAndAppliesTheInitFileOnce()
        {
            AdapterPeripheralsWcfClient.Instance.SetMasterConfiguration(new V2_Configuration_Master { Meta_SyriraEditionType = 3 });
            string initFile = Path.Combine(mCentral.DataFolder, "Syrira.ControlCenterInit.json");
            File.WriteAllText(initFile, "{\"AgreeToPrivacyPolicy\":true,\"ActivateSoundAssistance\":true,\"SelectedCategories\":[\"Law\",\"Medicine\"]}");

            SyriraPostInstallationManager.Instance.RestoreAndSyncExternalConfigurationIfNeeded();

            Assert.Equal(PostInstallationScenario.FirstTimeInstallation, SyriraPostInstallationManager.Instance.LastDetectPostInstallationScenario);
            var master = AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration();
            Assert.True(master.Meta_FirstTimeInstallationDate.IsAValidDateTime());
            Assert.Equal(20200406, master.Meta_LastAgreedPrivacyPolicyVersion);
            Assert.True(AdapterPeripheralsWcfClient.Instance.GetInterfaceConfig().IsSoundAssistanceEnabled);
            Assert.Contains("Medicine", AdapterPeripheralsWcfClient.Instance.GetPredictionProfile().BuiltInCategories_SelectedCategories_ListOfStrings);
            Assert.False(File.Exists(initFile));

            // Set up now: a later start changes nothing.
            var stamped = master.Meta_FirstTimeInstallationDate;
            SyriraPostInstallationManager.Instance.RestoreAndSyncExternalConfigurationIfNeeded();
            Assert.Equal(stamped, AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration().Meta_FirstTimeInstallationDate);
        }

        [Fact]
        public void StartAfterAnUpgrade_RestoresTheSavedConfigurationAndUser()
        {
            int port = new Uri(mCentral.Server.Address).Port;
            string saved = Path.Combine(mCentral.Root, "Central");
            mCentral.Server.Stop();
            V2_Configuration_Master before;
            Guid user;
            using (var earlier = CentralServiceStandIn.Start(port, saved))
            {
                AdapterPeripheralsWcfClient.ServiceAddress = earlier.Address;
                SyriraPostInstallationManager.Instance.RestoreAndSyncExternalConfigurationIfNeeded();
                AdapterPeripheralsWcfClient.Instance.SetInterfaceConfig(new V2_Configuration_Interface { IsSoundAssistanceEnabled = true });
                before = AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration();
                user = AdapterPeripheralsWcfClient.Instance.GetUserEntry().UserGuid;
                Assert.NotEqual(Guid.Empty, user);
            }

            using (var upgraded = CentralServiceStandIn.Start(port, saved))
            {
                AdapterPeripheralsWcfClient.ServiceAddress = upgraded.Address;
                Assert.Equal(user, AdapterPeripheralsWcfClient.Instance.GetUserEntry().UserGuid);
                Assert.False(AdapterPeripheralsWcfClient.Instance.GetInterfaceConfig().IsSoundAssistanceEnabled);

                SyriraPostInstallationManager.Instance.RestoreAndSyncExternalConfigurationIfNeeded();

                Assert.Equal(PostInstallationScenario.UpgradedInstallation, SyriraPostInstallationManager.Instance.LastDetectPostInstallationScenario);
                Assert.True(AdapterPeripheralsWcfClient.Instance.GetInterfaceConfig().IsSoundAssistanceEnabled);
                var master = AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration();
                Assert.Equal(before.Meta_FirstTimeInstallationDate, master.Meta_FirstTimeInstallationDate);
                Assert.True(master.Meta_LastVersionUpgradeDate > before.Meta_LastVersionUpgradeDate);
                Assert.Equal(user, AdapterPeripheralsWcfClient.Instance.GetUserEntry().UserGuid);
            }
        }

        [Fact]
        public void UninstallSignal_WritesTheReportEncryptedWithTheMachineId()
        {
            UninstallationManager.Instance.Initialize();
            SignalsFileSystemWatcher.Instance.Start();
            string report = ControlCenterFileSystemManager.Instance.UninstallFilePath();
            try
            {
                File.WriteAllText(Path.Combine(SyriraPathExtensions.SignalFiles_BaseDirectory().EnsureDirectory(), CrossAppSignallingServices.Signal_RequestUninstallationLogData), string.Empty);
                Assert.True(SpinWait.SpinUntil(() => File.Exists(report), TimeSpan.FromSeconds(15)));
            }
            finally
            {
                SignalsFileSystemWatcher.Instance.Shutdown();
            }

            Thread.Sleep(500);
            var entry = File.ReadAllText(report).Decrypt(MachineIDGenerator.Instance.EvaluateMachineID()).JsonDeserialize<Experience_G4_Uninstallation>();
            Assert.Equal("{}", entry.Uninstallation.Usage_PerApplicationDeepLinkEntries_DictionaryBetweenStringAndInt_Json);
        }
    }
}
