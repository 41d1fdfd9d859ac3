namespace Calnevel.Downloader.Business.Contract.Events
{
    using System;

    /// <summary>
    /// Provides event data when a download is aborted.
    /// </summary>
    public class DownloadCancelledEventArgs : DownloadEventArgs
    {
        #region Members

        /// <summary>
        /// Null means the download was cancelled by hand rather than failing. Handlers tell the two
        /// cases apart by this field alone.
        /// </summary>
        private Exception exception;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DownloadCancelledEventArgs class.
        /// </summary>
        public DownloadCancelledEventArgs()
        { }

        /// <summary>
        /// Initializes a new instance of the DownloadCancelledEventArgs class.
        /// </summary>
        /// <param name="download">The download that was cancelled.</param>
        /// <param name="exception">The exception that caused the strem to be cancelled.</param>
        public DownloadCancelledEventArgs(IDownload download, Exception exception) : base(download) 
        {
            // Passed through without a check. The parameterless constructor leaves both Download
            // and Exception null.
            this.Exception = exception;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the exception that caused the download to fail or NULL if the download was manually cancelled
        /// </summary>
        public Exception Exception
        {
            get
            {
                return this.exception;
            }
            
            set
            {
                this.exception = value;
            }
        }

        #endregion
    }
}
