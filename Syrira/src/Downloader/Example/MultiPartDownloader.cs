using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Calnevel.Downloader.Business;
using Calnevel.Downloader.Business.Contract;
using Calnevel.Downloader.Business.Contract.Exceptions;

namespace Downloader.Example
{
    /// <summary>
    /// Downloads a file in several byte ranges at once into a target folder.
    /// </summary>
    public static class MultiPartDownloader
    {
        private const int NumberOfParts = 4;
        private static readonly TimeSpan ProgressInterval = TimeSpan.FromMilliseconds(500);
        private static readonly List<IDownload> runningDownloads = new List<IDownload>();
        private static bool abortAllDownloads;
        private static int abortCount;

        /// <summary>
        /// Setting it to true stops every download running or being checked at that moment, with
        /// no callback, and deletes its file. The next MultiPartDownload sets it back to false, so
        /// a cancel does not stop the downloads started after it.
        /// </summary>
        public static bool AbortAllDownloads
        {
            get
            {
                lock (runningDownloads)
                {
                    return abortAllDownloads;
                }
            }
            set
            {
                lock (runningDownloads)
                {
                    abortAllDownloads = value;
                    if (!value)
                    {
                        return;
                    }
                    abortCount++;
                    foreach (IDownload download in runningDownloads)
                    {
                        download.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Returns at once. The server is first asked whether it serves byte ranges; if it does not,
        /// or the check fails, errorAction gets the reason. Otherwise the file is saved in
        /// targetFolder under the last segment of the url, progressHandler is called at most every
        /// half second and once at the end, and downloadCompletedAction gets the file path. A failed
        /// range ends in errorAction, and the partial file is deleted.
        /// </summary>
        public static void MultiPartDownload(string url, string targetFolder, Action<MultiPartDownloadProgress> progressHandler, Action<string> downloadCompletedAction, Action<Exception> errorAction)
        {
            int abortCountAtStart;
            lock (runningDownloads)
            {
                abortAllDownloads = false;
                abortCountAtStart = abortCount;
            }
            ThreadPool.QueueUserWorkItem(state => Download(url, targetFolder, progressHandler, downloadCompletedAction, errorAction, abortCountAtStart));
        }

        private static void Download(string url, string targetFolder, Action<MultiPartDownloadProgress> progressHandler, Action<string> downloadCompletedAction, Action<Exception> errorAction, int abortCountAtStart)
        {
            Uri address;
            DownloadCheckResult check;
            try
            {
                address = new Uri(url);
                check = new DownloadChecker().CheckDownload(address);
            }
            catch (Exception ex)
            {
                errorAction(ex);
                return;
            }
            if (!check.Success)
            {
                errorAction(new DownloadCheckNotSuccessfulException(url, check.Exception, check));
                return;
            }
            if (!check.SupportsResume)
            {
                errorAction(new ResumingNotSupportedException());
                return;
            }

            string path = Path.Combine(targetFolder, Path.GetFileName(address.LocalPath));
            FileStream file;
            try
            {
                file = new FileStream(path, FileMode.Create, FileAccess.Write);
                file.SetLength(check.Size);
            }
            catch (Exception ex)
            {
                errorAction(ex);
                return;
            }

            long received = 0;
            DateTime lastProgress = DateTime.MinValue;
            MultiPartDownload download = new MultiPartDownload(address, check.Size, NumberOfParts);
            download.DataReceived += args =>
            {
                file.Seek(args.Offset, SeekOrigin.Begin);
                file.Write(args.Data, 0, args.Count);
                received += args.Count;
                if (DateTime.UtcNow - lastProgress >= ProgressInterval || received == check.Size)
                {
                    lastProgress = DateTime.UtcNow;
                    progressHandler(new MultiPartDownloadProgress() { AlreadyDownloadedSizeInKiB = received / 1024, TotalDownloadSizeInKiB = check.Size / 1024 });
                }
            };
            download.DownloadCompleted += args =>
            {
                End(download, file, null);
                downloadCompletedAction(path);
            };
            download.DownloadStopped += args => End(download, file, path);
            download.DownloadCancelled += args =>
            {
                End(download, file, path);
                errorAction(args.Exception);
            };

            lock (runningDownloads)
            {
                if (abortCount == abortCountAtStart)
                {
                    runningDownloads.Add(download);
                    download.Start();
                    return;
                }
            }
            End(download, file, path);
        }

        private static void End(IDownload download, FileStream file, string pathToDelete)
        {
            lock (runningDownloads)
            {
                runningDownloads.Remove(download);
            }
            file.Close();
            if (pathToDelete != null)
            {
                FileHelper.TryDeleteFile(pathToDelete);
            }
        }
    }
}
