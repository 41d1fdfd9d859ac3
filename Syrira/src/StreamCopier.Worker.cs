using System;
using System.IO;
using System.Threading;
using System.Timers;

partial class StreamCopier
{
    public event EventHandler<DownloadProgressEventArgs> Progress;

    public event EventHandler<DownloadCompletedEventArgs> Completed;

    /// <summary>
    /// Runs on the worker thread. False when the copy was cancelled or disposed before it began;
    /// the finished event is reset only while a copy runs.
    /// </summary>
    private bool TryBegin()
    {
        lock (finishedEvent)
        {
            if (disposed)
            {
                return false;
            }
            finishedEvent.Reset();
            if (GetState() != CopyState.Started)
            {
                finishedEvent.Set();
                return false;
            }
            ThreadId = Thread.CurrentThread.ManagedThreadId;
            progressTimer.Start();
            return true;
        }
    }

    /// <summary>
    /// Skips the bytes the destination already holds: the source is read past them and the
    /// destination is placed after them. Skipped bytes are not counted as copied.
    /// </summary>
    private void PrepareStreams()
    {
        if (bytesToSkip <= 0)
        {
            return;
        }
        destinationStream.Seek(bytesToSkip, SeekOrigin.Begin);
        byte[] buffer = new byte[Math.Min(bufferSize, bytesToSkip)];
        long left = bytesToSkip;
        while (left > 0)
        {
            int read = sourceStream.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
            if (read <= 0)
            {
                throw new EndOfStreamException();
            }
            left -= read;
        }
    }

    private void CopyStreams()
    {
        byte[] buffer = new byte[bufferSize];
        int read;
        while ((read = sourceStream.Read(buffer, 0, buffer.Length)) > 0)
        {
            if (GetState() == CopyState.Canceled)
            {
                completedState = FileDownloader.CompletedState.Canceled;
                return;
            }
            destinationStream.Write(buffer, 0, read);
            Interlocked.Add(ref bytesCopied, read);
        }
        completedState = FileDownloader.CompletedState.Succeeded;
    }

    private void OnTimerElapsed(object sender, ElapsedEventArgs e)
    {
        Progress.Raise(this, new DownloadProgressEventArgs() { BytesReceived = Interlocked.Read(ref bytesCopied) });
    }

    private void OnCompleted(DownloadCompletedEventArgs e)
    {
        Completed.Raise(this, e);
    }
}
