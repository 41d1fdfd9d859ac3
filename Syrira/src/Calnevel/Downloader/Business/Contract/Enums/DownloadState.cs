namespace Calnevel.Downloader.Business.Contract.Enums
{
    /// <summary>
    /// The stages of a download: Initialized until started, then Running, and ending in Finished,
    /// Stopped (by hand) or Cancelled (by a failure).
    /// </summary>
    public enum DownloadState
    {
        Initialized,
        Running,
        Finished,
        Stopped,
        Cancelled
    }
}
