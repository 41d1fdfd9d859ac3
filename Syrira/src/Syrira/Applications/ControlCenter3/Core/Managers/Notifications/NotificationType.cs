namespace Syrira.Applications.ControlCenter3.Core.Managers.Notifications
{
    /// <summary>
    /// The kinds of notification that the main settings enable or disable as a whole.
    /// </summary>
    public enum NotificationType
    {
        Feature,
        Achievement,
        System
    }

    public static class NotificationTypeExtensions
    {
        /// <summary>
        /// The kind is the prefix of the notification's name: Features_, Achievement_ or System_.
        /// </summary>
        public static NotificationType ToNotificationType(this NotificationName name)
        {
            var text = name.ToString();
            if (text.StartsWith("Achievement_"))
                return NotificationType.Achievement;
            if (text.StartsWith("Features_"))
                return NotificationType.Feature;
            return NotificationType.System;
        }
    }
}
