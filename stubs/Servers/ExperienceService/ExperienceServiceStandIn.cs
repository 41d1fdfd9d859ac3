// Stand-in for the product's remote experience (usage report) server that ExperienceWcfClient sends to: a WCF
// service on loopback (BasicHttpBinding) at http://127.0.0.1:<port>/Syrira/ExperienceService that keeps every
// report it receives.
namespace Syrira.Stubs.Servers.ExperienceService
{
    #region

    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using Syrira.Model.ExperienceModel.ClientSender;

    #endregion

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ExperienceServiceStandIn : IExperienceService, IDisposable
    {
        #region Fields

        private readonly ServiceHost mHost;

        #endregion

        #region Constructors and Destructors

        private ExperienceServiceStandIn(int port)
        {
            Received = new List<KeyValuePair<Guid, byte[]>>();
            Address = "http://127.0.0.1:" + port + "/Syrira/ExperienceService";
            mHost = new ServiceHost(this, new Uri(Address));
            mHost.AddServiceEndpoint(typeof(IExperienceService), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, string.Empty);
            mHost.Open();
        }

        #endregion

        #region Public Properties

        public string Address { get; private set; }

        /// <summary>
        /// The reports received: the user and the zipped content, in arrival order.
        /// </summary>
        public List<KeyValuePair<Guid, byte[]>> Received { get; private set; }

        #endregion

        #region Public Methods and Operators

        public static ExperienceServiceStandIn Start(int port)
        {
            return new ExperienceServiceStandIn(port);
        }

        public void Send(Guid userGuid, byte[] content)
        {
            lock (Received)
            {
                Received.Add(new KeyValuePair<Guid, byte[]>(userGuid, content));
            }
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
