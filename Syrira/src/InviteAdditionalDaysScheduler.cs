/*
 * Raises the invite-reward notification when the days earned through invites have grown past the
 * value recorded in the notification state. It stops early when the invite feature is off or no
 * invite statuses exist. On success it stores the new total, so the same count does not trigger
 * the notification again.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications.NotificationSchedulers;


using Syrira.Infra.CommonUtilities;
using Syrira.Infra.CommonExtensions;
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
using Syrira.Applications.ControlCenter3.Core.Managers.ChromeExtension;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;

class InviteAdditionalDaysScheduler : AbsNotificationScheduler
{
    internal override NotificationName GetNotificationName()
    {
        return NotificationName.System_InviteAdditionalDaysEarned;
    }

    protected override bool Internal_IsNotificationMeetingItsConditions()
    {

        if (!InviteCenterManager.Instance.IsInviteFeatureEnabled())
        {
            return false;
        }

        if (InviteCenterManager.Instance.ListAllInviteStatus().IsNullOrEmpty())
        {
            return false;
        }

        NotificationState_InviteDaysEarned state = Notifications_State_Manager.Instance.Get_InviteEarnedDays_State();
        int daysEarned = InviteCenterManager.Instance.HowMuchExtraDaysTheUserReceived(false);


        // The state is saved before returning true, so the next call compares against the new
        // total rather than the old one.
        if (state.IsAboveDaysEarned(daysEarned))
        {
            state.AssignDaysEarned(daysEarned);
            Notifications_State_Manager.Instance.Set_InviteEarnedDays_State(state);
            return true;
        }



        return false;
    }
}
