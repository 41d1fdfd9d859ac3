/*
 * Raises the personal time award when the dashboard level is above 1 and the stored notification
 * state judges that level worth celebrating. In that case it records the level and saves the state
 * before returning true.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications.NotificationSchedulers;
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
using Syrira.Applications.ControlCenter3.Core.Managers.ChromeExtension;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;

using Syrira.Infra.CommonUtilities;
using Syrira.Applications.ControlCenter3.Core.Managers;

class PersonalTimeAwardScheduler : AbsNotificationScheduler
{
    internal override NotificationName GetNotificationName()
    {
        return NotificationName.Achievement_PersonalTimeAward;
    }

    protected override bool Internal_IsNotificationMeetingItsConditions()
    {
        DashboardStatistics ds = PersonalStatisticsManager.Instance.Dashboard;
        // A missing dashboard yields false rather than an exception.
        if (ds == null)
        {
            return false;
        }

        int gainedLevel = ds.SyriraerLevel_LevelValue;

        // Levels 0 and 1 never trigger the award, so level 2 is the lowest that reaches the state
        // check.
        if (gainedLevel <= 1)
        {
            return false;
        }
        NotificationState_PersonalTimeAward state = Notifications_State_Manager.Instance.Get_PersonalTimeAward_State();
        bool shouldShow = state.ShouldCelebrateRecord(gainedLevel);
        if (shouldShow)
        {
            state.Set_NotifiedRecord(gainedLevel);
            Notifications_State_Manager.Instance.Set_PersonalTimeAward_State(state);
        }
        return shouldShow;
    }
}
