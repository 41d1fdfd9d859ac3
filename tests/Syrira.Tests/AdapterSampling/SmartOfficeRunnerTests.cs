namespace Syrira.Tests.AdapterSampling
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using Syrira.Adapter.CentralWcfConnector.Clients;
    using Syrira.Adapter.Sampling.Samplers;
    using Syrira.Stubs.Servers.CentralService;
    using Xunit;

    /// <summary>
    /// The samplers report errors and progress through the process-wide Central Service client, so these
    /// tests run apart from the others, against a stand-in of their own.
    /// </summary>
    [CollectionDefinition("AdapterSampling", DisableParallelization = true)]
    public class AdapterSamplingCollection : ICollectionFixture<AdapterSamplingCollection.CentralService>
    {
        public sealed class CentralService : IDisposable
        {
            private readonly string mPrevious = AdapterPeripheralsWcfClient.ServiceAddress;

            public CentralService()
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                Server = CentralServiceStandIn.Start(port);
                AdapterPeripheralsWcfClient.ServiceAddress = Server.Address;
            }

            public CentralServiceStandIn Server { get; private set; }

            public void Dispose()
            {
                AdapterPeripheralsWcfClient.ServiceAddress = mPrevious;
                Server.Stop();
            }
        }
    }

    [Collection("AdapterSampling")]
    public class SmartOfficeRunnerTests
    {
        private readonly CentralServiceStandIn mServer;

        public SmartOfficeRunnerTests(AdapterSamplingCollection.CentralService central)
        {
            mServer = central.Server;
            mServer.Service.AdapterErrors.Clear();
        }

        [Fact]
        public void Failures_AreReportedToTheCentralService_ExceptWhileShuttingDown()
        {
            try
            {
                Assert.Throws<InvalidOperationException>(() => SmartOfficeRunner.Run("Op", () => { throw new InvalidOperationException(); }));
                SmartOfficeRunner.SilentlyRun("Quiet", () => { throw new InvalidOperationException(); });
                SmartOfficeRunner.InShuttingDownMode = true;
                SmartOfficeRunner.Run("Closing", () => { throw new InvalidOperationException(); });
                Assert.Equal(new[] { "Op|System.InvalidOperationException", "Quiet" }, mServer.Service.AdapterErrors.Select(e => e.Key));
            }
            finally
            {
                SmartOfficeRunner.InShuttingDownMode = false;
            }
        }
    }
}
