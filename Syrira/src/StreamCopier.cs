/*
 * Copies a source stream to a destination on a thread-pool thread, with a timer for progress and
 * an integer state that guards start, cancel and finish. TrySetState lets Started follow only
 * NotStarted and Canceled follow only Started, while Finished can be set from any state. Start
 * queues Run, and Finish then closes both streams, signals finishedEvent and raises completion
 * with completedState. Cancel waits on finishedEvent for up to cancelTimeout before closing the
 * streams itself. Dispose closes the event under the same lock that Finish takes to set it.
 */
using System;
using System.IO;
using System.Threading;
using System.Timers;
using Timer = System.Timers.Timer;

partial class StreamCopier: IDisposable, IStreamCopier
{
    /// <summary>
    /// The default buffer is 1 MiB, 1048576 bytes.
    /// </summary>
    private const int BufferSize = 1024 * 1024;
    private readonly Timer progressTimer;
    private readonly TimeSpan cancelTimeout;
    private readonly int bufferSize;
    private Stream sourceStream;
    private Stream destinationStream;
    private long bytesCopied;
    private bool disposed;
    private long bytesToSkip;
    private FileDownloader.CompletedState completedState;
    /// <summary>
    /// Holds a CopyState as an int so Interlocked can update it from the caller's thread and the
    /// worker thread.
    /// </summary>
    private int state;
    private long threadId;
    private readonly ILogger logger = TraceLogger.CreateForCaller();
    /// <summary>
    /// The event is created already signaled.
    /// </summary>
    private readonly ManualResetEvent finishedEvent = new ManualResetEvent(true);

    /// <summary>
    ///   Initializes a new instance of the <see cref="StreamCopier" /> class.
    /// </summary>
    public StreamCopier():this(TimeSpan.FromMilliseconds(500), BufferSize, TimeSpan.FromSeconds(15))
    {}

    /// <summary>
    /// Lets the progress interval, buffer size and cancel wait be chosen. The public constructor
    /// passes 500 ms, 1 MiB and 15 s.
    /// </summary>
    internal StreamCopier(TimeSpan progressInterval, int bufferSize, TimeSpan cancelTimeout)
    {
        this.bufferSize = bufferSize;
        this.cancelTimeout = cancelTimeout;
        progressTimer = new Timer(progressInterval.TotalMilliseconds);
        progressTimer.Elapsed += new ElapsedEventHandler(OnTimerElapsed);
    }

    public long ThreadId
    {
        get { return threadId; }
        private set { threadId = value; }
    }

    /// <summary>
    ///   Starts the download with the specified stream
    /// </summary>
    /// <param name="source">The source stream</param>
    /// <param name="destination">The destination stream</param>
    /// <param name="skip">The count of bytes to skip before the download starts. If this feature is use, the destination stream must support seek operations</param>
    public void Start(Stream source, Stream destination, long skip)
    {
        // A second Start, or a Start after Cancel, Finish or Dispose, fails the
        // NotStarted-to-Started step and is ignored.
        if (!TrySetState(CopyState.Started))
        {
            return;
        }
        sourceStream = source;
        destinationStream = destination;
        bytesToSkip = skip;
        ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadProc));
    }

    /// <summary>
    /// Cancels the current download
    /// </summary>
    public void Cancel()
    {
        // Cancel succeeds only from Started, so cancelling before Start or after Finished does
        // nothing.
        if (!TrySetState(CopyState.Canceled))
        {
            return;
        }

        logger.LogVerbose(Module1.hr<string>(3220905386u));

        // If the copy does not finish in time, Cancel logs a warning and returns with the streams
        // still open.
        if (!finishedEvent.WaitOne(cancelTimeout))
        {
            logger.LogWarning(Module1.ht<string>(2402235505u));
            return;
        }

        // CloseStream clears the field through ref, so whichever of Cancel and Finish closes
        // second finds null and skips it.
        CloseStream(ref destinationStream);
        CloseStream(ref sourceStream);

        logger.LogVerbose(Module1.hp<string>(3387800755u));
    }

    /// <summary>
    ///   Starts the download
    /// </summary>
    private void Run()
    {
        if (!TryBegin())
        {
            return;
        }

        Exception exception = null;

        try
        {
            PrepareStreams();

            //Actual download strats here
            CopyStreams();
        }
        catch (Exception ex)
        {
            logger.LogWarning(Module1.hq<string>(4157491528u), ex.Message);
            // Any exception from preparing or copying marks the result Failed, and that exception
            // is passed to Finish.
            completedState = FileDownloader.CompletedState.Failed;
            exception = ex;
        }
        Finish(exception);
    }

    private void Finish(Exception error)
    {
        // The timer is stopped first, before the streams it would report on are closed.
        progressTimer.Stop();
        CloseStream(ref sourceStream);
        CloseStream(ref destinationStream);
        // Finished is set unconditionally, which also overwrites Canceled.
        TrySetState(CopyState.Finished);

        logger.LogVerbose(Module1.hs<string>(169826637u));
        
        // Under the lock that Dispose closes the event in, so a copy that outlives Dispose
        // does not set a closed event.
        lock (finishedEvent)
        {
            // Once Dispose has closed the event, setting it would throw ObjectDisposedException,
            // so the disposed flag is checked under the lock.
            if (!disposed)
            {
                finishedEvent.Set();
            }
        }
        OnCompleted(new DownloadCompletedEventArgs(){State = completedState,Error = error});
    }


    private void CloseStream(ref Stream stream)
    {
        if (stream == null)
        {
            return;
        }
        try
        {
            stream.Close();
            stream.Dispose();
            // If Close or Dispose throws, the field keeps its reference and a later call tries
            // again.
            stream = null;
        }
        catch (Exception e)
        {
            logger.LogWarning(Module1.hq<string>(2462635144u), e.Message);
        }
    }

    private bool TrySetState(CopyState newState)
    {
        if (newState == CopyState.Finished)
        {
            Interlocked.Exchange(ref state, (int)newState);
            return true;
        }
        // For example, Canceled (2) is stored only when state holds Started (1), and Started only
        // when it holds NotStarted (0). The other moves return false.
        return Interlocked.CompareExchange(ref state, (int)newState, (int)newState - 1) == (int)newState - 1;
    }

    private CopyState GetState()
    {
        return (CopyState)state;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposed)
        {
            return;
        }

        if (disposing)
        {
            lock (finishedEvent)
            {
                // Closing the event and setting disposed happen under one lock, so Finish sees
                // either an open event or disposed set to true.
                progressTimer.Dispose();
                finishedEvent.Close();
                disposed = true;
            }
            // Moving to Finished makes any later Start or Cancel fail its compare step.
            TrySetState(CopyState.Finished);
            CloseStream(ref sourceStream);
            CloseStream(ref destinationStream);
        }

        disposed = true;
    }

    private void ThreadProc(object stateInfo)
    {
        Run();
    }

    private enum CopyState
    {
        /// <summary>
        /// TrySetState relies on this order, since each state must directly follow the one it may
        /// be entered from.
        /// </summary>
        NotStarted, Started, Canceled, Finished
    }
}
