// Stand-in for the Syrira Central Service process: hosts CentralPeripheralsService on loopback (BasicHttpBinding)
// at http://127.0.0.1:<port>/Syrira/CentralPeripherals, the address AdapterPeripheralsWcfClient.ServiceAddress is
// pointed at.
namespace Syrira.Stubs.Servers.CentralService
{
    #region

    using System;
    using System.ServiceModel;
    using Syrira.Adapter.CentralWcfConnector.CentralPeripheralsWcfRef;

    #endregion

    public class CentralServiceStandIn : IDisposable
    {
        #region Fields

        private readonly ServiceHost mHost;

        #endregion

        #region Constructors and Destructors

        private CentralServiceStandIn(int port, string dataFolder)
        {
            Address = "http://127.0.0.1:" + port + "/Syrira/CentralPeripherals";
            Service = new CentralPeripheralsService(dataFolder);
            mHost = new ServiceHost(Service, new Uri(Address));
            mHost.AddServiceEndpoint(typeof(ICentralPeripheralsWcf), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, string.Empty);
            mHost.Open();
        }

        #endregion

        #region Public Properties

        public string Address { get; private set; }

        public CentralPeripheralsService Service { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <param name="dataFolder">Where the configuration blocks are saved; null keeps them in memory only.</param>
        public static CentralServiceStandIn Start(int port, string dataFolder = null)
        {
            return new CentralServiceStandIn(port, dataFolder);
        }

        public void Stop()
        {
            if (mHost.State == CommunicationState.Opened)
            {
                mHost.Close();
            }
            else
            {
                mHost.Abort();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        #endregion
    }
}
