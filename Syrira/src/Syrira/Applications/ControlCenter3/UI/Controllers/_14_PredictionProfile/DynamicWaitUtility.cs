/*
 * Runs an update action once changes have stopped arriving for a set time, so a burst of changes
 * leads to a single call. Each PerformOperationWhenThereAreXSecondsWithNoChanges call records the
 * time of the latest change. If no worker is active, it also queues a thread-pool worker that
 * waits on an AutoResetEvent until TimeFrameForChanges_InSeconds have passed since that change, or
 * until RequestForceRefresh wakes it, and then runs UpdateAction. Instances are built only through
 * Create.
 */
using Syrira.Infra.CommonExtensions;
using System;
using System.Threading;

namespace Syrira.Applications.ControlCenter3.UI.Controllers._14_PredictionProfile
{
    public class DynamicWaitUtility
    {
        private DynamicWaitUtility()
        {
        }

        private int TimeFrameForChanges_InSeconds { get; set; } = 15;
        private Action UpdateAction { get; set; }
        private int TimeToWaitBetweenCheckingWhetherThereWereChanges_InSeconds { get; set; } = 5;
        private bool CreatedUpdatedThread { get; set; }

        private AutoResetEvent mAutoResetEvent { get; set; } = new AutoResetEvent(false);

        private DateTime LastChange { get; set; } = DateTime.Now;
        private bool ForceRefresh { get; set; }

        public static DynamicWaitUtility Create(Action updateAction,
                                        int timeFrameForChangesInSeconds = 15,
                                        int timeToWaitBetweenCheckingForChangesInSeconds = 5)
        {
            return new DynamicWaitUtility
            {
                UpdateAction = updateAction,
                TimeFrameForChanges_InSeconds = timeFrameForChangesInSeconds,
                TimeToWaitBetweenCheckingWhetherThereWereChanges_InSeconds = timeToWaitBetweenCheckingForChangesInSeconds,
            };
        }

        public void RequestForceRefresh()
        {
            // The flag is set before Set so the woken loop sees it and exits; if no worker is
            // running, the flag stays set and the next worker runs the action without waiting.
            ForceRefresh = true;
            mAutoResetEvent.Set();
        }

        public void PerformOperationWhenThereAreXSecondsWithNoChanges()
        {
            LastChange = DateTime.Now;
            if (CreatedUpdatedThread == false)
            {
                CreatedUpdatedThread = true;

                ThreadPool.QueueUserWorkItem((o) =>
                {
                    // Each wake-up rechecks this condition, so the action runs up to one check
                    // interval (5 s by default) after the quiet period ends, unless a force
                    // refresh wakes the loop earlier.
                    while (!ForceRefresh && (LastChange).RelativeToNow().TotalSeconds < TimeFrameForChanges_InSeconds)
                    {
                        mAutoResetEvent.WaitOne(TimeSpan.FromSeconds(TimeToWaitBetweenCheckingWhetherThereWereChanges_InSeconds));
                    }

                    ForceRefresh = false;
                    // Cleared before the action runs, so a change made while it runs starts a new
                    // thread and a force refresh made meanwhile stays set, instead of being lost.
                    CreatedUpdatedThread = false;
                    UpdateAction.Invoke();
                    // A worker started by a change made during the action then counts its quiet
                    // period from the end of the action.
                    LastChange = DateTime.Now;
                });
            }
        }
    }
}
