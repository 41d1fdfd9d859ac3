// Stand-in for the Syrira Central Service process: hosts CentralPeripheralsService on loopback (BasicHttpBinding)
// at http://127.0.0.1:<port>/Syrira/CentralPeripherals, the address AdapterPeripheralsWcfClient.ServiceAddress is
// pointed at.
namespace Syrira.Stubs.Servers.CentralService
{
    #region

    using System;
    using Syrira.Adapter.CentralWcfConnector.CentralPeripheralsWcfRef;

    #endregion

    public class CentralServiceStandIn : LoopbackServiceStandIn
    {
        #region Constructors and Destructors

        private CentralServiceStandIn(int port, string dataFolder)
        {
            Service = new CentralPeripheralsService(dataFolder);
            Open(Service, typeof(ICentralPeripheralsWcf), port, "/Syrira/CentralPeripherals");
        }

        #endregion

        #region Public Properties

        public CentralPeripheralsService Service { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <param name="dataFolder">Where the configuration blocks are saved; null keeps them in memory only.</param>
        public static CentralServiceStandIn Start(int port, string dataFolder = null)
        {
            return new CentralServiceStandIn(port, dataFolder);
        }

        #endregion
    }
}
