namespace Downloader.Example
{
    /// <summary>
    /// Progress of a download in KiB (1024 bytes, rounded down).
    /// </summary>
    public class MultiPartDownloadProgress
    {
        public long AlreadyDownloadedSizeInKiB
        {
            get;
            set;
        }

        public long TotalDownloadSizeInKiB
        {
            get;
            set;
        }
    }
}
