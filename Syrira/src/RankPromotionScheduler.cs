/*
 * Raises the rank promotion notification only in the Business_Cloud edition, for a user with more
 * than one activated device, more than 15 minutes of gained time and a positive personal rank. The
 * first check only records the current rank as a baseline and returns false. Later checks compare
 * the rank with the stored state, and they save the rank again when the notification is shown or
 * has never been shown.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications.NotificationSchedulers;

using Syrira.Infra.CommonUtilities;
using Syrira.Applications.ControlCenter3.Core.Managers;

class RankPromotionScheduler : AbsNotificationScheduler
{
    internal override NotificationName GetNotificationName()
    {
        return NotificationName.Achievement_L4BRankPromotion;
    }

    protected override bool Internal_IsNotificationMeetingItsConditions()
    {
        if (ConfigManager.Instance.Edition != SyriraEditionType.Business_Cloud)
        {
            return false;
        }
        if (NetworkStatisticsManager.Instance.ActivatedDevices() <= 1)
        {
            return false;
        }
        // Seconds are converted to minutes: 900 seconds gives 15.0 and is rejected, while 960
        // gives 16.0 and passes.
        if (PersonalStatisticsManager.Instance.Dashboard.TimeGainedInSeconds / 60.0d <= 15)
        {
            return false;
        }
        int? myPersonalRank = NetworkStatisticsManager.Instance.MyPersonalRank();
        if (!myPersonalRank.HasValue || myPersonalRank.Value <= 0)
        {
            return false;
        }
        int rank = myPersonalRank.Value;

        NotificationState_RankPromotion state = Notifications_State_Manager.Instance.Get_L4B_RankPromotion_State();
        if (state.IsFirstTimeChecking())
        {
            state.SetMinimumDesiredRank(rank);
            Notifications_State_Manager.Instance.Set_L4B_RankPromotion_State(state);
            return false;
        }



        bool shouldShow = state.ShouldShow(rank);


        if (shouldShow || state.HasNeverShownNotification())
        {

            state.SetMinimumDesiredRank(rank);
            Notifications_State_Manager.Instance.Set_L4B_RankPromotion_State(state);
        }

        return shouldShow;
    }
}
