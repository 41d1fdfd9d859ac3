using Syrira.Applications.ControlCenter3.Core.INVRef;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter.Utils;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities.Metadata;
using System;
using System.Collections.Generic;

using Syrira.Infra.CommonUtilities;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;

namespace Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter
{
    public class InviteCenterManager
    {

        public static volatile InviteCenterManager Instance = new InviteCenterManager();

        private InviteCenterManager() { }

        /// <summary>
        /// Verify if the current license is eligible to this feature.
        /// </summary>
        public bool IsInviteFeatureEnabled()
        {
            if (ConfigManager.Instance.Edition != SyriraEditionType.Professional) return false;
            if (ConfigManager.Instance.Brand != SyriraBrandType.Syrira) return false;
            if (SyriraLicensingManager.Instance.IsPerpetualLicense()) return false;
            return true;
        }

        /// <summary>
        /// Verify if the remote service is up and running.
        /// </summary>
        public bool IsInviteSystemReachable()
        {
            return InviteServiceProxy.Instance.PingService();
        }

        /// <summary>
        /// Verify with remote service if the user is eligible to send invites.
        /// </summary>
        public bool IsUserEligibleToSendInvites(INV_InviteSender sender)
        {
            return InviteServiceProxy.Instance.CheckEligibility(sender);
        }

        /// <summary>
        /// Return how many invites the user still can send.
        /// </summary>
        public int HowManyInvitesLeftToSubmit()
        {
            // With an empty or missing store the full quota of 8 remains.
            const int maxInvites = InviteCenterManager.MAX_INVITES_TO_SEND;

            var localInviteList = InviteStatusStore.Instance.ReadInviteStatuses();

            if (localInviteList.IsNullOrEmpty()) return maxInvites;

            // Every stored email counts against the quota, whatever its status.
            int counter = 0;
            int accepteds = 0;
            foreach (var i in localInviteList)
            {
                counter++;
                if (i.Value == SyriraInviteStatus.Accepted) accepteds++;
            }

            // Once 4 invites are accepted nothing more may be sent, even if the quota is not used
            // up.
            if (accepteds >= InviteCenterManager.MAX_ACCEPTED_INVITES) return 0;

            // For example, 5 stored emails with 2 accepted leave 8 - 5 = 3.
            return Math.Max(0, maxInvites - counter);
        }

        /// <summary>
        /// Return how many invites the user have sent.
        /// </summary>
        public int HowManyInvitesSent() 
        {
            var localInviteList = InviteStatusStore.Instance.ReadInviteStatuses();

            if (localInviteList.IsNullOrEmpty()) return 0;

            return localInviteList.SafeCount();
        }

        /// <summary>
        /// Return the full list of invites the user have sent (email address -> status).
        /// </summary>
        public Dictionary<string, SyriraInviteStatus> ListAllInviteStatus()
        {
            return InviteStatusStore.Instance.ReadInviteStatuses();
        }

        /// <summary>
        /// Return how many days the user have received from inviting others to use Syrira.
        /// </summary>
        public int HowMuchExtraDaysTheUserReceived(bool countReceivedInviteCode = true)
        {
            // For example, an activated code plus 3 accepted invites gives 30 + 3 * 45 = 165 days.
            var extraDays = 0;

            // first: verify if the user have received an invite code
            if (countReceivedInviteCode)
            {
                if (ConfigManager.Instance.Invites.InviteCode_IsActivatedByTheUser) extraDays += DAYS_TO_EARN_AFTER_ACTIVATING_INVITE_CODE;
            }
            // second: sum how much days for every invite that the user have send and have been accepted
            var localInviteList = InviteStatusStore.Instance.ReadInviteStatuses();

            if (localInviteList.IsNullOrEmpty()) return extraDays;

            var counter = 0;
            foreach (var i in localInviteList) 
            {
                // Keys without content are skipped, and at most 4 accepted invites are counted, so
                // invites add up to at most 180 days.
                if (i.Key.WithStringContent() && i.Value == SyriraInviteStatus.Accepted)
                {
                    extraDays += DAYS_TO_EARN_PER_INVITE;
                    counter ++;
                    if (counter >= InviteCenterManager.MAX_ACCEPTED_INVITES) break;
                }
            }

            return extraDays;
        }

        /// <summary>
        /// Sender details and the emails are saved locally before any check, so they stay stored
        /// even when the sender cannot be built or the service refuses.
        /// </summary>
        public bool SendInvites(string senderFullName, string senderEmailAddress, string[] emails, Action<string> errorAction)
        {
            // update sender info.
            var config = ConfigManager.Instance.Invites;
            config.UserFullName = senderFullName;
            config.UserEmailAddress = senderEmailAddress.NormalizeEmail();
            // The machine ID is refreshed so that a user who entered the email on another machine
            // keeps control from this one.
            config.InviteMachineID = MachineIDGenerator.Instance.EvaluateMachineID();    // note: in cases where a user inserted the email manually with a different machine, update the machine info as well so he can have control over the whole process 
            ConfigManager.Instance.UpdateInvites(config);

            // add all desired emails to the local store.
            InviteStatusStore.Instance.AddEmails(emails);

            // create the inviteSender instance
            var sender = InviteSenderFactory.Instance.CreateInviteSender();
            if (sender == null)
            {
                errorAction(@"There was a problem creating the inviteSender.");
                return false;
            }

            // verify if the service is online.
            if (!IsInviteSystemReachable())
            {
                errorAction(@"Sorry, it seems that our invite system is not ready yet, come back later.");
                return false;
            }

            // verify if the user is authorized to send invites.
            if (!IsUserEligibleToSendInvites(sender))
            {
                errorAction(@"Sorry, it seems that you are not eligible to use this feature, come back later.");
                return false;
            }

            // send request
            InviteServiceProxy.Instance.SubmitInvites(sender, emails);

            return true;
        }

        /// <summary>
        /// Synchronize remote content with local cache, should be called when able (e.g., remote call is accessible, network is available and etc.)
        /// </summary>
        internal bool ManualSynchronizeStagedInviteSenders()
        {

            // Returns false when nothing could be requested, and true once a request was made,
            // even if it returned no statuses.
            var sender = InviteSenderFactory.Instance.CreateInviteSender();
            if (sender == null) return false;

            // retrieve the emails to request from the remote server.
            var emailsToBeRequested = InviteStatusStore.Instance.GetPendingEmails();
            if (emailsToBeRequested.IsNullOrEmpty()) return false;

            // retrieve the current status of the invitations
            var remoteInviteStatus = InviteServiceProxy.Instance.FetchInviteStatus(sender, emailsToBeRequested);
            if (remoteInviteStatus.IsNullOrEmpty()) return true;

            // update local store with the results
            InviteStatusStore.Instance.UpdateStatuses(remoteInviteStatus);
            return true;
        }

        /// <summary>
        /// Verify if the inserted invite code (the one the user got from other user) is valid and if he hasn't activated it already.
        /// </summary>
        public bool ActivateInviteCode(string inviteCode)
        {
            // first: create the inviteSender instance.
            var sender = InviteSenderFactory.Instance.CreateInviteSender(false);
            if (sender == null)
            {
                return false;
            }

            // Codes are compared in upper case, so the user may type them in any case.
            inviteCode = inviteCode.ToUpper();

            // second: verify with the remote API if the given inviteCode is valid
            if (!InviteServiceProxy.Instance.ActivateCode(sender, inviteCode)) return false;

            // update config
            var config = ConfigManager.Instance.Invites;
            config.InviteCode_IsActivatedByTheUser = true;
            config.InviteCode_ActivationSerial = inviteCode;
            ConfigManager.Instance.UpdateInvites(config);

            return true;
        }

        /// <summary>
        /// Return true if the given email is already in the local store.
        /// </summary>
        public bool IsEmailAlreadyInvited(string email)
        {
            return InviteStatusStore.Instance.ContainsEmail(email);
        }

        /// <summary>
        /// Return the max days that the user can get by inviting other people.
        /// </summary>
        public int MaxDaysThatCanBeEarnedByTheUser()
        {
            const int max = MAX_ACCEPTED_INVITES * DAYS_TO_EARN_PER_INVITE;
            return max;
        }

        /// <summary>
        /// Return true if the user has already earned the max possible invites that he can earn.
        /// </summary>
        public bool HasTheUserReachedTheMaximumAmountOfDaysToEarn()
        {
            int max = MaxDaysThatCanBeEarnedByTheUser();
            // note: don't count the user's invite code because we want to hide invite-GUI-related elements in case the user has received 180 days by inviting other people (only)
            int has = HowMuchExtraDaysTheUserReceived(countReceivedInviteCode: false); 
            // Uses equality, so this holds only when the earned days are exactly 180.
            return max == has;
        }

        /// <summary>
        /// The number of days that be won per invited user that install Syrira (presented to public-facing people).
        /// </summary>
        public const int DAYS_TO_EARN_PER_INVITE = 45;

        /// <summary>
        /// The number of days that be won for activating an invite code.
        /// </summary>
        public const int DAYS_TO_EARN_AFTER_ACTIVATING_INVITE_CODE = 30;

        /// <summary>
        /// What is the max invitations that the user can send (limit).
        /// </summary>
        public const int MAX_INVITES_TO_SEND = 8;

        /// <summary>
        /// What is the max invitations that the user can earn (limit).
        /// </summary>
        public const int MAX_ACCEPTED_INVITES = 4;

    }
}
