using System;
using System.Collections.Generic;
using System.Linq;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Notifications
{
    /// <summary>
    /// When each notification was last shown, and which ones the user switched off, kept as JSON in
    /// the Control Center's folder under the data dir. The file is read on every call, so each
    /// Control Center session sees the same record.
    /// </summary>
    public class Notifications_IO_Manager
    {
        #region Singleton

        public static volatile Notifications_IO_Manager Instance = new Notifications_IO_Manager();

        private Notifications_IO_Manager()
        {
        }

        #endregion

        #region API

        public bool HasEverShownNotification(NotificationName name)
        {
            return Load().LastShown.ContainsKey(name);
        }

        public bool IsNotificationEnabled(NotificationName name)
        {
            return !Load().Disabled.Contains(name);
        }

        /// <summary>
        /// Null when the notification was never shown.
        /// </summary>
        public TimeSpan? HowMuchTimePassedSinceLastNotificationHasShown(NotificationName name)
        {
            DateTime shown;
            if (!Load().LastShown.TryGetValue(name, out shown))
                return null;
            return shown.RelativeToNow();
        }

        /// <summary>
        /// The time passed since the latest notification of any kind; null when none was ever shown.
        /// </summary>
        public TimeSpan? MostRecentTimeAnyNotificationWasShown()
        {
            var record = Load();
            if (record.LastShown.Count == 0)
                return null;
            return record.LastShown.Values.Max().RelativeToNow();
        }

        public void MarkNotificationAsShown(NotificationName name)
        {
            var record = Load();
            record.LastShown[name] = DateTime.Now;
            record.JsonSerialize().WriteAllText(FilePath());
        }

        #endregion

        #region Internal

        private static string FilePath()
        {
            return SyriraPathExtensions.Databases_BaseDirectory().AppendPath("ControlCenter").EnsureDirectory().AppendPath("Notifications.json");
        }

        private static NotificationsRecord Load()
        {
            var path = FilePath();
            var record = path.IsFileExists() ? System.IO.File.ReadAllText(path).JsonDeserialize<NotificationsRecord>() : null;
            return record ?? new NotificationsRecord();
        }

        public class NotificationsRecord
        {
            public Dictionary<NotificationName, DateTime> LastShown { get; set; } = new Dictionary<NotificationName, DateTime>();

            public List<NotificationName> Disabled { get; set; } = new List<NotificationName>();
        }

        #endregion
    }
}
