using System;

namespace Syrira.Applications.ControlCenter3.Core.Managers.BackgroundTasks
{
    /// <summary>
    /// An action that BackgroundTasksManager runs once every Interval.
    /// </summary>
    public class ControlCenterTask
    {
        public Action Action
        {
            get;
            set;
        }

        public TimeSpan Interval
        {
            get;
            set;
        }

        public ControlCenterTaskName TaskName
        {
            get;
            set;
        }
    }
}
