namespace Syrira.Tests.ControlCenter
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.ServiceModel;
    using System.Threading;

    using Syrira.Adapter.CentralWcfConnector.Clients;
    using Syrira.Applications.CaretG2.UI.Wcf;
    using Syrira.Applications.ControlCenter2.Startup;
    using Syrira.Applications.ControlCenter3.Core;
    using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
    using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
    using Syrira.Applications.ControlCenter3.Core.Managers.VersionDownloader;
    using Syrira.Data.ConfigurationDB.CustomMade;
    using Syrira.Infra.CommonExtensions;
    using Syrira.Infra.CommonUtilities;

    using Xunit;

    public class ControlCenterStartupTests : IDisposable
    {
        private readonly CentralServiceFixture mCentral = new CentralServiceFixture();

        public void Dispose()
        {
            mCentral.Dispose();
        }

        [Fact]
        public void Start_KeepsThePostInstallationStampAndANotificationsCheckSignalRunsACycle()
        {
            VersionDetailsDownloaderManager.UpdatesServerAddress = "http://127.0.0.1:" + CentralServiceFixture.FreePort() + "/";
            var raised = new List<NotificationName>();
            Action<NotificationName> onDue = name => { lock (raised) raised.Add(name); };
            Notifications_Scheduler_Manager.Instance.NotificationDue += onDue;
            ControlCenterStartup.Instance.Start();
            try
            {
                // The licence sync after the post-installation step writes the Master back with its stamp.
                Assert.True(AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration().Meta_FirstTimeInstallationDate.IsAValidDateTime());

                // The first cycle has run with notifications off; a due one now waits for the next cycle.
                Thread.Sleep(1000);
                var master = ConfigManager.Instance.Master;
                master.Notifications_MainSettings_EnableEssentialSystemNotifications = true;
                ConfigManager.Instance.UpdateMaster(master);
                var version = ConfigManager.Instance.Version;
                version.ChromeExtension_ShouldPromptForRefresh = true;
                ConfigManager.Instance.UpdateVersion(version);

                File.WriteAllText(Path.Combine(SyriraPathExtensions.SignalFiles_BaseDirectory(), CrossAppSignallingServices.Signal_RequestOnNotificationCheck), "1");
                Assert.True(SpinWait.SpinUntil(() => { lock (raised) return raised.Contains(NotificationName.System_ChromeExtensionUpdated); }, TimeSpan.FromSeconds(10)));
            }
            finally
            {
                ControlCenterStartup.Instance.Shutdown();
                Notifications_Scheduler_Manager.Instance.NotificationDue -= onDue;
            }
        }
    
        [Fact]
        public void AHostThatFaults_IsOpenedAgainByTheNextHeartbeat()
        {
            var wcf = new PingWcfHost();
            var heartbeat = new Thread(() => wcf.Heartbeat(null, 1)) { IsBackground = true };
            heartbeat.Start();
            try
            {
                Assert.True(SpinWait.SpinUntil(() => wcf.Host != null && wcf.Host.State == CommunicationState.Opened, TimeSpan.FromSeconds(10)));
                var first = wcf.Host;
                first.Break();
                Assert.True(heartbeat.Join(TimeSpan.FromSeconds(10)));
                new Thread(() => wcf.Heartbeat(null, 2)) { IsBackground = true }.Start();
                Assert.True(SpinWait.SpinUntil(() => wcf.Host != first && wcf.Host.State == CommunicationState.Opened, TimeSpan.FromSeconds(10)));
            }
            finally
            {
                wcf.Shutdown();
            }
        }

        [ServiceContract]
        public interface IPing
        {
            [OperationContract]
            void Ping();
        }

        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        public class Ping : IPing
        {
            void IPing.Ping()
            {
            }
        }

        private class BreakableHost : ServiceHost
        {
            public BreakableHost(object instance, Uri address) : base(instance, address)
            {
            }

            public void Break()
            {
                Fault();
            }
        }

        private class PingWcfHost : ControlCenterGenericWcfHost<Ping>
        {
            public volatile BreakableHost Host;

            protected override ServiceHost CreateAndConfigureHostInstance()
            {
                var host = new BreakableHost(new Ping(), new Uri("http://127.0.0.1:" + CentralServiceFixture.FreePort() + "/ping"));
                host.AddServiceEndpoint(typeof(IPing), new BasicHttpBinding(), string.Empty);
                return Host = host;
            }
        }
    }
}
