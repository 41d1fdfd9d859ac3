// Stand-in for the product's remote invite (INV) service that INVServiceClient calls: a WCF service on loopback
// (BasicHttpBinding) at http://127.0.0.1:<port>/INV/INVService. It keeps every submitted invite as pending, reports
// the invites it keeps so, and accepts no invite code, so it grants no extra days.
namespace Syrira.Stubs.Servers.InviteService
{
    #region

    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using Syrira.Applications.ControlCenter3.Core.INVRef;
    using Syrira.Infra.CommonUtilities;

    #endregion

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class InviteServiceStandIn : LoopbackServiceStandIn, IINVService
    {
        #region Constructors and Destructors

        private InviteServiceStandIn(int port)
        {
            Invites = new Dictionary<string, Dictionary<string, SyriraInviteStatus>>();
            Open(this, typeof(IINVService), port, "/INV/INVService");
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The invites submitted: per sender ID, each invited email and its status.
        /// </summary>
        public Dictionary<string, Dictionary<string, SyriraInviteStatus>> Invites { get; private set; }

        #endregion

        #region Public Methods and Operators

        public static InviteServiceStandIn Start(int port)
        {
            return new InviteServiceStandIn(port);
        }

        public bool Hello()
        {
            return true;
        }

        /// <summary>
        /// A sender that carries its ID may send invites.
        /// </summary>
        public bool ControlCenter_IsInviteSystemEnabled(INV_InviteSender sender)
        {
            return sender != null && !string.IsNullOrEmpty(sender.Sender_SenderID);
        }

        public bool ControlCenter_SubmitInvitationRequest(INV_InviteSender sender, string[] emails)
        {
            if (!ControlCenter_IsInviteSystemEnabled(sender) || emails == null)
            {
                return false;
            }

            lock (Invites)
            {
                Dictionary<string, SyriraInviteStatus> sent;
                if (!Invites.TryGetValue(sender.Sender_SenderID, out sent))
                {
                    sent = new Dictionary<string, SyriraInviteStatus>();
                    Invites.Add(sender.Sender_SenderID, sent);
                }

                foreach (var email in emails)
                {
                    if (!sent.ContainsKey(email))
                    {
                        sent.Add(email, SyriraInviteStatus.PENDING);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The status of each asked email this sender has invited; emails it has not invited are left out.
        /// </summary>
        public Dictionary<string, SyriraInviteStatus> ControlCenter_GetInvitationsStatus(INV_InviteSender sender, string[] userEmails)
        {
            var result = new Dictionary<string, SyriraInviteStatus>();
            lock (Invites)
            {
                Dictionary<string, SyriraInviteStatus> sent;
                if (sender == null || userEmails == null || sender.Sender_SenderID == null || !Invites.TryGetValue(sender.Sender_SenderID, out sent))
                {
                    return result;
                }

                foreach (var email in userEmails)
                {
                    SyriraInviteStatus status;
                    if (sent.TryGetValue(email, out status))
                    {
                        result[email] = status;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// No invite code is valid here.
        /// </summary>
        public bool ControlCenter_ActivateInvite(INV_InviteSender inviteReceiverAsSender, string inviteCode)
        {
            return false;
        }

        #endregion
    }
}
