/*
 * Declares callback signatures for download start, received data, stop, completion and
 * cancellation, plus a parameterless action, all nested in one class.
 */
namespace Calnevel.Downloader.Business.Contract.Events
{
    public class DownloadDelegates
    {
        #region Delegates

        public delegate void DownloadCancelledHandler(DownloadCancelledEventArgs args);

        public delegate void DownloadCompletedHandler(DownloadEventArgs args);

        public delegate void DownloadDataReceivedHandler(DownloadDataReceivedEventArgs args);
        
        public delegate void DownloadStartedHandler(DownloadStartedEventArgs args);

        public delegate void DownloadStoppedHandler(DownloadEventArgs args);

        public delegate void VoidAction();

        #endregion
    }
}
