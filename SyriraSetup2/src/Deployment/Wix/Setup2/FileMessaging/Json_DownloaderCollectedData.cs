namespace Syrira.Deployment.Wix.Setup2.FileMessaging
{
    /// <summary>
    /// What the web downloader saw during one run, left as its file message for the installer's
    /// reports.
    /// </summary>
    public class Json_DownloaderCollectedData
    {
        public string DownloaderStartTime { get; set; }

        public string DownloaderVersion { get; set; }

        public string DownloadEndTime { get; set; }

        public bool DownloadSucceeded { get; set; }
    }
}
