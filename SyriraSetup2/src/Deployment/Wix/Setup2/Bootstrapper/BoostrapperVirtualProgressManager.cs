/*
 * Produces a simulated progress percentage for the setup UI on a background thread that adds one
 * step per second until a time ceiling is reached or completion is signalled. Create fixes the
 * ceiling in whole seconds. Initialize stores the callback and builds the thread without starting
 * it. The first MarkBootstrapperProgress starts the thread, and every call adds seven steps of
 * credit. MarkCompletion ends the loop and jumps the counter to the ceiling. Initialize must come
 * before MarkBootstrapperProgress, because the thread only exists after it.
 */
using System;
using System.Threading;

using Syrira.Infra.PortableLibrary.CoreExtensions;

namespace Syrira.Deployment.Wix.Setup2.Bootstrapper
{
    public class BoostrapperVirtualProgressManager
    {
        #region Fields and Properties

        public TimeSpan MaxProgressTime { get; set; }

        private Action<double> UserProgressHandler { get; set; }

        /// <summary>
        /// Steps counted so far, written by the worker thread and by both Mark methods, always
        /// under m_lock.
        /// </summary>
        private int CurrentSecond { get; set; }

        private int MaxSeconds { get; set; }

        private readonly object m_lock = new object();

        /// <summary>
        /// Guards the single Thread.Start call, since a thread can be started only once.
        /// </summary>
        private bool ProgressStarted { get; set; }

        /// <summary>
        /// Read by the worker thread without the lock; once set, the loop stops at its next check.
        /// </summary>
        private bool ReceivedCompletionSignal { get; set; }

        #endregion

        #region CTOR

        private BoostrapperVirtualProgressManager()
        {
        }

        public static BoostrapperVirtualProgressManager Create(TimeSpan maxProgressTime)
        {
            return new BoostrapperVirtualProgressManager
                            {
                                MaxProgressTime = maxProgressTime,
                                CurrentSecond = 0,
                                MaxSeconds = (int) maxProgressTime.TotalSeconds,
                            };
        }

        public void Initialize(Action<double> progressEventHandler)
        {
            UserProgressHandler = progressEventHandler;

            WireProgressThread();
        }

        private void WireProgressThread()
        {
            // The thread is only created here; MarkBootstrapperProgress starts it.
            m_VirtualProgressThread = new Thread(() =>
                                                 {
                                                     while (!ReceivedCompletionSignal && CurrentSecond < MaxSeconds)
                                                     {
                                                         double progress;

                                                         lock (m_lock)
                                                         {
                                                             ++CurrentSecond;
                                                             progress = CurrentSecond.Percent(MaxSeconds);
                                                             // The seven-step jumps can push CurrentSecond past
                                                             // MaxSeconds, so the value is capped at 100.
                                                             progress = Math.Min(progress, 100.0);
                                                         }

                                                         // Checked again after the lock so that a completion
                                                         // arriving during this tick produces no further
                                                         // intermediate report.
                                                         if (ReceivedCompletionSignal)
                                                             break;

                                                         UserProgressHandler(progress);

                                                         // Each tick adds one step, so with no engine events
                                                         // the bar reaches 100 after MaxSeconds seconds.
                                                         Thread.Sleep(TimeSpan.FromSeconds(1));
                                                     }

                                                     // Reached however the loop ends, whether by timeout
                                                     // or by a completion signal; on success the handler
                                                     // can therefore receive 100 more than once.
                                                     UserProgressHandler(100.0);
                                                 });
        }

        #endregion

        #region Bootstrapper Progress Integration

        private Thread m_VirtualProgressThread { get; set; }

        public void MarkBootstrapperProgress()
        {
            if (!ProgressStarted)
            {
                ProgressStarted = true;
                m_VirtualProgressThread.Start();
            }

            lock (m_lock)
            {
                // Each engine progress event credits seven steps; with 330 steps, that is about
                // 2.1% per event on top of the ticks.
                CurrentSecond += 7;
            }
        }

        public void MarkCompletion(CompletionState state)
        {
            ReceivedCompletionSignal = true;

            lock (m_lock)
            {
                // Setting the counter to the ceiling makes the loop condition fail as well, even
                // where the flag is read stale.
                CurrentSecond = MaxSeconds;
            }

            // Success is reported immediately rather than waiting for the thread's next tick.
            if (state == CompletionState.Success)
                UserProgressHandler(100.0);
        }

        #endregion
    }
}
