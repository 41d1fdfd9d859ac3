/*
 * Runs a background thread that polls the peripherals client for progress. It raises
 * ProgressChanged when the percentage or label changes, and ProgressCompleted when there is no
 * progress or nothing has changed for over 10 seconds. Between polls it waits half a second on one
 * AutoResetEvent. A session-start signal from the file-system watcher, OnDemandProgressSync or
 * Shutdown wakes it early. With no progress it deletes the start signal and sleeps until woken.
 * Start hooks the signal and launches the thread.
 */
using Syrira.Adapter.CentralWcfConnector.CentralPeripheralsWcfRef;
using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
using Syrira.Data.ConfigurationDB.CustomMade;
using Syrira.Infra.CommonExtensions;
using System;
using System.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Managers.TrayProgressBar
{
    public class TrayProgressBarManager
    {
        private TrayProgressBarManager()
        {
        }

        public static volatile TrayProgressBarManager Instance = new TrayProgressBarManager();

        private Thread mThread = null;
        private AutoResetEvent mSleeper = new AutoResetEvent(false);
        private bool mShouldRun = true;
        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        private event Action<TrayProgressEventArgs> mProgressChanged = delegate { };
        private event Action mProgressCompleted = delegate { };
        private TrayProgressEventArgs mLastEventArgs = new TrayProgressEventArgs();
        public event Action<TrayProgressEventArgs> ProgressChanged
        {
            add { mProgressChanged += value; }
            remove { mProgressChanged -= value; }
        }
        public event Action ProgressCompleted
        {
            add { mProgressCompleted += value; }
            remove { mProgressCompleted -= value; }
        }

        private const double INTERVAL_IN_SECONDS = 0.5;
        /// <summary>
        /// This is the number of seconds without any change in percentage or label after which the
        /// bar counts as finished.
        /// </summary>
        private const double NO_CHANGE_COUNTDOWN_TIMEOUT = 10;

        public void Start()
        {
            AssignRequestSignalLogic();
            mThread = new Thread(() => MainLoop());
            mThread.Start();
        }

        private void AssignRequestSignalLogic()
        {
            SignalsFileSystemWatcher.Instance.RequestedProgressBarSessionStart += () =>
            {
                mSleeper.Set();
            };
        }

        private void MainCode()
        {
            PeripheralsProgressResponse progress = AdapterPeripheralsWcfClient.Instance.GetProgress();
            if (progress.IsNoProgress())
            {
                CleanUpOperationSignal();
                mProgressCompleted();
                // This wait has no timeout: with nothing in progress, the thread idles until a
                // start signal, an on-demand sync or Shutdown sets the event.
                mSleeper.WaitOne();
                return;
            }
            if (mLastEventArgs.Feed(progress))
            {
                mProgressChanged(mLastEventArgs);
            }
            // Once 10 s pass without change, completion is raised on every half-second poll until
            // progress changes or disappears.
            if (IsCorrectLastSignalToCompleteProgressBar())
            {
                CleanUpOperationSignal();
                mProgressCompleted();
            }
            mSleeper.WaitOne(TimeSpan.FromSeconds(INTERVAL_IN_SECONDS));
        }

        private void CleanUpOperationSignal()
        {
            CrossAppSignallingServices.Instance.DeleteSignal(CrossAppSignallingServices.Signal_RequestProgressBarSessionStart);
        }

        private bool IsCorrectLastSignalToCompleteProgressBar()
        {
            return mLastEventArgs.LastChangeTimestamp.RelativeToNow().TotalSeconds > NO_CHANGE_COUNTDOWN_TIMEOUT;
        }

        public void Shutdown()
        {
            mShouldRun = false; 
            mSleeper.Set();
            ThreadExtensions.AbortThread(mThread);
        }

        public void OnDemandProgressSync()
        {
            mSleeper.Set();
        }

        private void MainLoop()
        {
            mShouldRun = true;
            while (mShouldRun)
            {
                try
                {
                    MainCode();
                }
                catch (Exception ex)
                {
                    Logging.ControlCenterLogger.Instance.Error(StringExtentions.SafeFormat("A tray progress bar run got exception: {0}", ex.ToString()));
                }
            }
        }     
    }
}
