namespace Syrira.Applications.ControlCenter3.Core.Managers.Notifications.NotificationSchedulers
{
    /// <summary>
    /// One notification and its own conditions. It is due when the policy allows its name and its
    /// conditions hold; the policy is asked first, as the conditions may update saved state.
    /// </summary>
    public abstract class AbsNotificationScheduler
    {
        internal abstract NotificationName GetNotificationName();

        protected abstract bool Internal_IsNotificationMeetingItsConditions();

        internal bool IsNotificationDue()
        {
            return GetNotificationName().ShouldShowNotification() && Internal_IsNotificationMeetingItsConditions();
        }
    }
}
