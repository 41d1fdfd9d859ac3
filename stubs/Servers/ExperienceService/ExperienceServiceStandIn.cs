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
    public class ExperienceServiceStandIn : LoopbackServiceStandIn, IExperienceService
    {
        #region Constructors and Destructors

        private ExperienceServiceStandIn(int port)
        {
            Received = new List<KeyValuePair<Guid, byte[]>>();
            Open(this, typeof(IExperienceService), port, "/Syrira/ExperienceService");
        }

        #endregion

        #region Public Properties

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

        #endregion
    }
}
