namespace Syrira.Infra.CommonExtensions
{
    #region

    using System.ServiceModel;
    using System.ServiceModel.Description;

    #endregion

    public static class WcfServiceInstantiationExtensions
    {
        #region Public Methods and Operators

        public static BasicHttpBinding GetDefaultBasicHttpBinding(BasicHttpSecurityMode securityMode)
        {
            return new BasicHttpBinding(securityMode);
        }

        /// <summary>
        /// Adds an endpoint of contract <typeparamref name="I"/> over named pipes, relative to the host's net.pipe base address.
        /// </summary>
        public static ServiceEndpoint AddNamedPipeEndpoint<I>(this ServiceHost host, string address)
        {
            return host.AddServiceEndpoint(typeof(I), new NetNamedPipeBinding(), address);
        }

        #endregion
    }
}
