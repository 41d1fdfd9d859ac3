using Syrira.Infra.CommonExtensions;
using System;
using Syrira.Data.ConfigurationDB;
using Syrira.Infra.CommonUtilities;
using Syrira.Applications.ControlCenter3.Core.Managers.BackgroundTasks;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;

namespace Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter
{
    public class InviteStatusSyncManager
    {
        public static volatile InviteStatusSyncManager Instance = new InviteStatusSyncManager();

        /// <summary>
        /// Serialises the background timer and on-demand calls so two syncs never run together.
        /// </summary>
        object syncLock = new object();

        private int NumberOfSyncOnDemands { get; set; } = 0;
        /// <summary>
        /// Starts far in the past so an early comparison never blocks.
        /// </summary>
        private DateTime LastSyncRound { get; set; } = DateTime.Today - TimeSpan.FromDays(999);
        private bool WaitForXHoursBetweenNextSyncRounds { get; set; } = false;

        private InviteStatusSyncManager() { }

        public void Start()
        {
            if (!InviteCenterManager.Instance.IsInviteFeatureEnabled()) return;

            BackgroundTasksManager.Instance.RegisterTask(new ControlCenterTask()
            {
                Action = () => BackgroundTask_Sync_Invite_Status(), //Sync Invite Status: every 3 hours, in background
                TaskName = ControlCenterTaskName.SyncInviteStatus,
                Interval = TimeSpan.FromHours(3),
            });
        }

        #region On Demand

        /// <summary>
        /// After five successful calls, returns false until more than three hours have passed since
        /// the fifth; failed syncs do not count.
        /// </summary>
        public bool RunSyncOnDemand()
        {
            if (WaitForXHoursBetweenNextSyncRounds)
            {
                var Span = LastSyncRound.RelativeToNow();
                var SpanHours = Span.TotalHours;

                if (SpanHours > 3)
                {
                    WaitForXHoursBetweenNextSyncRounds = false;
                    NumberOfSyncOnDemands = 0;
                }
                else
                {
                    return false;
                }
            }

            var Success = InnerProcess_SyncInviteStatus();

            if (!Success)
            {
                return false;
            }

            this.NumberOfSyncOnDemands++;

            if (this.NumberOfSyncOnDemands == 5)
            {
                WaitForXHoursBetweenNextSyncRounds = true;
                LastSyncRound = DateTime.Now;
            }

            return true;
        }

        #endregion On Demand

        #region Background Task registration

        private void BackgroundTask_Sync_Invite_Status()
        {
            InnerProcess_SyncInviteStatus();

            //Actually we don't care here if we get an error here or not:
            //> something: a status might not be updated because of an internet problem
            //> something: there is no invite to update if the user haven't used Invite yet.
            //in both cases we need to wait for the next round of the timer but we don't care about the error.
        }

        private bool InnerProcess_SyncInviteStatus()
        {
            lock (syncLock)
            {
                //Checking on extra days received to see if we need to sync at all
                int ExtraDaysReceivedBeforeSyncing = InviteCenterManager.Instance.HowMuchExtraDaysTheUserReceived(countReceivedInviteCode: false);
                // Skips the network call once the cap is reached; the false return is then
                // indistinguishable from a failed sync.
                if (ExtraDaysReceivedBeforeSyncing == InviteCenterManager.Instance.MaxDaysThatCanBeEarnedByTheUser())
                {
                    //Do not sync at all: the maximum of extra days is already reached.
                    return false;
                }

                bool Success = InviteCenterManager.Instance.ManualSynchronizeStagedInviteSenders();

                int ExtraDaysReceivedAfterSyncing = InviteCenterManager.Instance.HowMuchExtraDaysTheUserReceived(countReceivedInviteCode: false);
                if (ExtraDaysReceivedAfterSyncing > ExtraDaysReceivedBeforeSyncing)
                {
                    // Re-resolving the licence only when days grew avoids saving Master again on
                    // every round.
                    SyriraLicensingManager.Instance.Sync(); //need to Sync so that it applies the new expiration date (ExtraDays)
                }

                return Success;
            }
        }

        #endregion Background Task registration

        public void Shutdown() { }
    }
}
