using System;
using System.Collections.Generic;
using System.Linq;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;

namespace Syrira.Applications.ControlCenter3.Core
{
    /// <summary>
    /// The timing and size parameters of the Control Center's screens, notifications and samplers.
    /// </summary>
    public class UIParametersManager
    {
        #region Singleton

        public static volatile UIParametersManager Instance = new UIParametersManager();

        #endregion

        #region Init

        private UIParametersManager()
        {
            NotificationsPresentationInterval_InDays = Enum.GetValues(typeof(NotificationName)).Cast<NotificationName>().ToDictionary(name => name, name => 7.0);
        }

        #endregion

        #region Parameters

        public int ChromePostInstallationSamplingInterval_InSeconds { get; set; } = 30;

        public int Dashboard_MaxDataPoints { get; set; } = 14;

        public int PersonalMetrics_MaxDataPoints { get; set; } = 14;

        public int StatisticsSamplingInterval_InMinutes { get; set; } = 5;

        public double NotificationsCrossInterval_InHours { get; set; } = 4;

        public Dictionary<NotificationName, double> NotificationsPresentationInterval_InDays { get; private set; }

        public double NotificationsUserActivityRange_MinTime_InMinutes { get; set; } = 1;

        public double NotificationsUserActivityRange_MaxTime_InMinutes { get; set; } = 30;

        #endregion
    }
}
