namespace Calnevel.Downloader.Business.Contract
{
    using Calnevel.Downloader.Business.Contract.Enums;
    using Calnevel.Downloader.Business.Contract.Events;

    /// <summary>
    /// A download that is started once and ends in exactly one of DownloadCompleted,
    /// DownloadStopped or DownloadCancelled.
    /// </summary>
    public interface IDownload
    {
        #region Events

        event DownloadDelegates.DownloadDataReceivedHandler DataReceived;

        event DownloadDelegates.DownloadCompletedHandler DownloadCompleted;

        event DownloadDelegates.DownloadStoppedHandler DownloadStopped;

        event DownloadDelegates.DownloadCancelledHandler DownloadCancelled;

        #endregion

        #region Properties

        DownloadState State { get; }

        #endregion

        #region Methods

        void Start();

        void Stop();

        #endregion
    }
}
