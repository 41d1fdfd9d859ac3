using System;
using System.IO;
using Downloader.Example;

namespace ResilientFileDownloader.SingleThreadedDownloader
{
    /// <summary>
    /// Downloads a file over one connection, resuming from a part file left by an earlier attempt.
    /// </summary>
    public class SingleThreadedDownloadServices
    {
        public static volatile SingleThreadedDownloadServices Instance = new SingleThreadedDownloadServices();

        private SingleThreadedDownloadServices()
        {
        }

        /// <summary>
        /// Returns at once. The file is saved in targetFolder under the last segment of the url;
        /// downloadCompletedAction gets its path, errorAction the failure.
        /// </summary>
        public void DownloadAsync(string url, string targetFolder, Action<MultiPartDownloadProgress> progressHandler, Action<string> downloadCompletedAction, Action<Exception> errorAction)
        {
            Uri address = new Uri(url);
            string path = Path.Combine(targetFolder, Path.GetFileName(address.LocalPath));
            FileDownloader downloader = new FileDownloader();
            downloader.ProgressChanged += (sender, e) =>
            {
                progressHandler(new MultiPartDownloadProgress()
                {
                    AlreadyDownloadedSizeInKiB = e.BytesReceived / 1024,
                    TotalDownloadSizeInKiB = downloader.TotalBytes / 1024
                });
            };
            downloader.DownloadCompleted += (sender, e) =>
            {
                downloader.Dispose();
                if (e.State == FileDownloader.CompletedState.Succeeded)
                {
                    downloadCompletedAction(path);
                }
                else
                {
                    errorAction(e.Error);
                }
            };
            downloader.Start(address, path);
        }
    }
}
