using System;

namespace Syrira.Applications.ControlCenter3.Core.Managers.BackgroundTasks
{
    /// <summary>
    /// A task that the background tasks manager runs every Interval.
    /// </summary>
    public class ControlCenterTask
    {
        public Action Action { get; set; }

        public TimeSpan Interval { get; set; }

        public ControlCenterTaskName TaskName { get; set; }
    }
}
