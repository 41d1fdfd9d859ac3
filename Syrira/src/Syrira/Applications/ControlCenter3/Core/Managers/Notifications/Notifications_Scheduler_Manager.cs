using System;
using System.Collections.Generic;
using System.Threading;
using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications.NotificationSchedulers;
using Syrira.Applications.ControlCenter3.Core.Utilities;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Notifications
{
    /// <summary>
    /// Holds every notification scheduler and runs them in cycles: a due notification is recorded
    /// as shown and raised through NotificationDue for the window that presents it.
    /// </summary>
    public class Notifications_Scheduler_Manager
    {
        #region Singleton

        public static volatile Notifications_Scheduler_Manager Instance = new Notifications_Scheduler_Manager();

        private Notifications_Scheduler_Manager()
        {
        }

        #endregion

        #region Settings

        private static readonly TimeSpan CycleInterval = TimeSpan.FromMinutes(5);

        private readonly List<AbsNotificationScheduler> mSchedulers = new List<AbsNotificationScheduler>
        {
            new NotificationSchedulerEntry_ScalingMistmatch(),
            new ChromeExtensionMissingScheduler(),
            new ChromeExtensionRefreshScheduler(),
            new ChromeExtensionUpdatedScheduler(),
            new PersonalTimeAwardScheduler(),
            new RankPromotionScheduler(),
            new InviteAdditionalDaysScheduler(),
            new InviteOfferingScheduler()
        };

        private Thread mBackgroundThread;

        private AutoResetEvent mAutoResetEvent = new AutoResetEvent(false);

        private bool ShouldRun { get; set; } = true;

        #endregion

        #region Events

        public event Action<NotificationName> NotificationDue = delegate { };

        #endregion

        #region API

        /// <summary>
        /// Runs a cycle now and then every interval; a notifications-check signal runs one at once.
        /// </summary>
        public void Start()
        {
            SignalsFileSystemWatcher.Instance.RequestedOnDemandNotificationsCheck += RequestOnDemandNotificationsCycle;
            ShouldRun = true;
            mBackgroundThread = new Thread(() =>
            {
                while (ShouldRun)
                {
                    SafeCodeRunner.Run(() => RunNotificationsCycle());
                    mAutoResetEvent.WaitOne(CycleInterval);
                }
            });
            mBackgroundThread.Start();
        }

        /// <summary>
        /// Wakes the cycle thread, so a cycle runs now.
        /// </summary>
        public void RequestOnDemandNotificationsCycle()
        {
            mAutoResetEvent.Set();
        }

        public void Shutdown()
        {
            ShouldRun = false;
            mAutoResetEvent.Set();
            ThreadExtensions.AbortThread(mBackgroundThread);
        }

        /// <summary>
        /// Asks each scheduler in turn; as each shown notification is recorded at once, the policy's
        /// cross interval holds back the later ones of the same cycle.
        /// </summary>
        internal List<NotificationName> RunNotificationsCycle()
        {
            var shown = new List<NotificationName>();
            foreach (var scheduler in mSchedulers)
            {
                // One scheduler that fails (a Win32-only check, say) does not stop the others.
                SafeCodeRunner.Run(() =>
                {
                    if (!scheduler.IsNotificationDue())
                        return;

                    var name = scheduler.GetNotificationName();
                    Notifications_IO_Manager.Instance.MarkNotificationAsShown(name);
                    shown.Add(name);
                    NotificationDue(name);
                });
            }
            return shown;
        }

        #endregion
    }
}
