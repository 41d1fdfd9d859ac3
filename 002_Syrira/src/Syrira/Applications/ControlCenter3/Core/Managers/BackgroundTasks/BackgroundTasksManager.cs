using System.Collections.Generic;
using System.Threading;
using Syrira.Applications.ControlCenter3.Core.Utilities;

namespace Syrira.Applications.ControlCenter3.Core.Managers.BackgroundTasks
{
    /// <summary>
    /// Runs registered tasks in the background, each once every interval.
    /// </summary>
    public class BackgroundTasksManager
    {
        public static volatile BackgroundTasksManager Instance = new BackgroundTasksManager();

        private readonly List<Timer> mTimers = new List<Timer>();

        private BackgroundTasksManager()
        {
        }

        /// <summary>
        /// The first run comes one interval after registering; a run that throws is logged and the
        /// task stays scheduled.
        /// </summary>
        public void RegisterTask(ControlCenterTask task)
        {
            lock (mTimers)
            {
                mTimers.Add(new Timer(state => SafeCodeRunner.Run(task.Action), null, task.Interval, task.Interval));
            }
        }
    }
}
