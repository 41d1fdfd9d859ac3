namespace Syrira.Tests.ControlCenter
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;

    using Syrira.Adapter.CentralWcfConnector.Clients;
    using Syrira.Stubs.Servers.CentralService;

    /// <summary>
    /// Starts the Central Service stand-in on a free loopback port, points the client at it and gives the test an
    /// empty data folder (the product's data dir, read from HKLM\SOFTWARE\Syrira\SyriraDatadir) and per-user
    /// application data folder (XDG_DATA_HOME under Mono). The folders are the same for every test of the process,
    /// as the product builds some paths once (NetworkStatisticsManager's output file), and are removed after each.
    /// </summary>
    public sealed class CentralServiceFixture : IDisposable
    {
        private static readonly string ProcessRoot = Path.Combine(Path.GetTempPath(), "syrira-test-" + Guid.NewGuid().ToString("N"));

        public CentralServiceFixture()
        {
            Root = ProcessRoot;
            DataFolder = Directory.CreateDirectory(Path.Combine(Root, "Database")).FullName;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(Root, "AppData")).FullName);
            using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Syrira"))
            {
                key.SetValue("SyriraDatadir", DataFolder);
            }

            Server = CentralServiceStandIn.Start(FreePort());
            AdapterPeripheralsWcfClient.ServiceAddress = Server.Address;
        }

        public string Root { get; private set; }

        /// <summary>The product's data dir; its parent, Root, also holds the file messages (FMSG).</summary>
        public string DataFolder { get; private set; }

        public CentralServiceStandIn Server { get; private set; }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Server.Stop();
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Syrira", false);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            try
            {
                Directory.Delete(Root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
