using System.Collections.Generic;
using System.Threading;
using Syrira.Applications.ControlCenter3.Core.Utilities;

namespace Syrira.Applications.ControlCenter3.Core.Managers.BackgroundTasks
{
    /// <summary>
    /// Runs each registered task on a background timer, once every interval. A task registered
    /// again under the same name replaces the earlier one.
    /// </summary>
    public class BackgroundTasksManager
    {
        #region Singleton

        public static volatile BackgroundTasksManager Instance = new BackgroundTasksManager();

        #endregion

        #region Settings

        private readonly Dictionary<ControlCenterTaskName, Timer> mTimers = new Dictionary<ControlCenterTaskName, Timer>();

        #endregion

        #region Init

        private BackgroundTasksManager()
        {
        }

        #endregion

        #region API

        public void RegisterTask(ControlCenterTask task)
        {
            lock (mTimers)
            {
                Timer previous;
                if (mTimers.TryGetValue(task.TaskName, out previous))
                {
                    previous.Dispose();
                }

                mTimers[task.TaskName] = new Timer(state => SafeCodeRunner.Run(task.Action), null, task.Interval, task.Interval);
            }
        }

        /// <summary>
        /// Stops every registered task.
        /// </summary>
        public void Shutdown()
        {
            lock (mTimers)
            {
                foreach (var timer in mTimers.Values)
                {
                    timer.Dispose();
                }

                mTimers.Clear();
            }
        }

        #endregion
    }
}
