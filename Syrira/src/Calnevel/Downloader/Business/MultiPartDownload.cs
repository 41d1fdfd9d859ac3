namespace Calnevel.Downloader.Business
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Threading;
    using Calnevel.Downloader.Business.Contract;
    using Calnevel.Downloader.Business.Contract.Enums;
    using Calnevel.Downloader.Business.Contract.Events;
    using Calnevel.Downloader.Business.Contract.Exceptions;

    /// <summary>
    /// Splits a download into byte ranges and fetches them side by side, one thread each. Data of
    /// all ranges is raised one call at a time, each with its offset in the whole file. The first
    /// failing range cancels the download.
    /// </summary>
    public class MultiPartDownload : IDownload
    {
        #region Members

        private const int BufferSize = 64 * 1024;
        private readonly Uri url;
        private readonly List<DownloadRange> ranges = new List<DownloadRange>();
        private readonly object dataSync = new object();
        private volatile DownloadState state = DownloadState.Initialized;
        private Exception error;
        private int runningParts;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the MultiPartDownload class.
        /// </summary>
        /// <param name="url">The address, which must serve byte ranges.</param>
        /// <param name="size">The size of the whole file.</param>
        /// <param name="numberOfParts">The number of ranges, and of threads.</param>
        public MultiPartDownload(Uri url, long size, int numberOfParts)
        {
            this.url = url;
            long partLength = Math.Max(1, (size + numberOfParts - 1) / numberOfParts);
            for (long start = 0; start < size; start += partLength)
            {
                ranges.Add(new DownloadRange(start, Math.Min(partLength, size - start)));
            }
        }

        #endregion

        #region Events

        public event DownloadDelegates.DownloadDataReceivedHandler DataReceived;

        public event DownloadDelegates.DownloadCompletedHandler DownloadCompleted;

        public event DownloadDelegates.DownloadStoppedHandler DownloadStopped;

        public event DownloadDelegates.DownloadCancelledHandler DownloadCancelled;

        #endregion

        #region Properties

        public DownloadState State
        {
            get
            {
                return this.state;
            }
        }

        #endregion

        #region Methods

        public void Start()
        {
            lock (dataSync)
            {
                if (state != DownloadState.Initialized)
                {
                    return;
                }
                state = DownloadState.Running;
            }
            // One count more than the ranges, taken back below, so that a file without ranges
            // completes as well.
            runningParts = ranges.Count + 1;
            foreach (DownloadRange range in ranges)
            {
                DownloadRange part = range;
                new Thread(() => DownloadPart(part)) { IsBackground = true }.Start();
            }
            PartEnded();
        }

        public void Stop()
        {
            lock (dataSync)
            {
                if (state == DownloadState.Running)
                {
                    state = DownloadState.Stopped;
                }
            }
        }

        private void DownloadPart(DownloadRange range)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.AddRange(range.Start, range.End);
                // The default limit of two connections per server would queue the other ranges.
                request.ServicePoint.ConnectionLimit = Math.Max(request.ServicePoint.ConnectionLimit, ranges.Count);
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    if (response.StatusCode != HttpStatusCode.PartialContent)
                    {
                        throw new ResumingNotSupportedException();
                    }
                    byte[] buffer = new byte[BufferSize];
                    long offset = range.Start;
                    while (state == DownloadState.Running && offset <= range.End)
                    {
                        int read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, range.End - offset + 1));
                        if (read <= 0)
                        {
                            throw new EndOfStreamException();
                        }
                        lock (dataSync)
                        {
                            if (state == DownloadState.Running && DataReceived != null)
                            {
                                DataReceived(new DownloadDataReceivedEventArgs(this, buffer, offset, read));
                            }
                        }
                        offset += read;
                    }
                }
            }
            catch (Exception ex)
            {
                lock (dataSync)
                {
                    if (state == DownloadState.Running)
                    {
                        state = DownloadState.Cancelled;
                        error = ex;
                    }
                }
            }
            PartEnded();
        }

        /// <summary>
        /// The last range to end raises the one final event.
        /// </summary>
        private void PartEnded()
        {
            if (Interlocked.Decrement(ref runningParts) != 0)
            {
                return;
            }
            lock (dataSync)
            {
                if (state == DownloadState.Running)
                {
                    state = DownloadState.Finished;
                }
            }
            if (state == DownloadState.Finished && DownloadCompleted != null)
            {
                DownloadCompleted(new DownloadEventArgs(this));
            }
            else if (state == DownloadState.Stopped && DownloadStopped != null)
            {
                DownloadStopped(new DownloadEventArgs(this));
            }
            else if (state == DownloadState.Cancelled && DownloadCancelled != null)
            {
                DownloadCancelled(new DownloadCancelledEventArgs(this, error));
            }
        }

        #endregion
    }
}
