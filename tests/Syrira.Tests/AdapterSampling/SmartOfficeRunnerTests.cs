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

    [CollectionDefinition("AdapterSampling.CentralService", DisableParallelization = true)]
    public class CentralServiceCollection
    {
    }

    /// <summary>
    /// The client's address is process-wide, so this runs apart from other tests.
    /// </summary>
    [Collection("AdapterSampling.CentralService")]
    public class SmartOfficeRunnerTests
    {
        [Fact]
        public void Failures_AreReportedToTheCentralService_ExceptWhileShuttingDown()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var previous = AdapterPeripheralsWcfClient.ServiceAddress;
            using (var server = CentralServiceStandIn.Start(port))
            {
                AdapterPeripheralsWcfClient.ServiceAddress = server.Address;
                try
                {
                    Assert.Throws<InvalidOperationException>(() => SmartOfficeRunner.Run("Op", () => { throw new InvalidOperationException(); }));
                    SmartOfficeRunner.SilentlyRun("Quiet", () => { throw new InvalidOperationException(); });
                    SmartOfficeRunner.InShuttingDownMode = true;
                    SmartOfficeRunner.Run("Closing", () => { throw new InvalidOperationException(); });
                    Assert.Equal(new[] { "Op|System.InvalidOperationException", "Quiet" }, server.Service.AdapterErrors.Select(e => e.Key));
                }
                finally
                {
                    SmartOfficeRunner.InShuttingDownMode = false;
                    AdapterPeripheralsWcfClient.ServiceAddress = previous;
                }
            }
        }
    }
}
