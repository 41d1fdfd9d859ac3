// The hosting shared by the server stand-ins: one WCF service object on loopback (BasicHttpBinding) at
// http://127.0.0.1:<port>/<path>, closed by Stop or Dispose.
namespace Syrira.Stubs.Servers
{
    #region

    using System;
    using System.ServiceModel;

    #endregion

    public abstract class LoopbackServiceStandIn : IDisposable
    {
        #region Fields

        private ServiceHost mHost;

        #endregion

        #region Public Properties

        public string Address { get; private set; }

        #endregion

        #region Public Methods and Operators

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

        #region Methods

        protected void Open(object service, Type contract, int port, string path)
        {
            Address = "http://127.0.0.1:" + port + path;
            mHost = new ServiceHost(service, new Uri(Address));
            mHost.AddServiceEndpoint(contract, new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, string.Empty);
            mHost.Open();
        }

        #endregion
    }
}
