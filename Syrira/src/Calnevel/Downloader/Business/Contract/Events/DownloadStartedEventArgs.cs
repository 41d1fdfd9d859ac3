namespace Calnevel.Downloader.Business.Contract.Events
{
    /// <summary>
    /// Provides event data whenever a download has been successfully started.
    /// </summary>
    public class DownloadStartedEventArgs : DownloadEventArgs
    {
        #region Members

        /// <summary>
        /// Null when the download started without a pre-download check.
        /// </summary>
        private DownloadCheckResult checkResult;
        /// <summary>
        /// Zero for a fresh download. For a resume it holds the bytes present before this start;
        /// for example, 3000 of a 10000-byte Size leaves 7000 to fetch.
        /// </summary>
        private long alreadyDownloadedSize;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DownloadStartedEventArgs class.
        /// </summary>
        public DownloadStartedEventArgs()
        { }

        /// <summary>
        /// Initializes a new instance of the DownloadStartedEventArgs class.
        /// </summary>
        /// <param name="download">The download that has started.</param>
        /// <param name="checkResult">Additional information about the download. May be NULL, if the download did not need to check whether it is ready to go.</param>
        /// <param name="alreadyDownloadedSize">Specifies the amount of bytes that were already donwloaded due to a resume (e.g. before it is 0).</param>
        public DownloadStartedEventArgs(IDownload download, DownloadCheckResult checkResult, long alreadyDownloadedSize = 0) 
            : base(download)
        {
            // Fields are set directly rather than through the properties. The setters do nothing
            // more, so the effect is the same.
            this.checkResult = checkResult;
            this.alreadyDownloadedSize = alreadyDownloadedSize;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets or sets the result of the pre-download check (if the download has been checked at all).
        /// </summary>
        public DownloadCheckResult CheckResult
        {
            get
            {
                return this.checkResult;
            }

            set
            {
                this.checkResult = value;
            }
        }


        /// <summary>
        /// Gets or sets the amount of bytes that have been downloaded already due to a resume.
        /// </summary>
        public long AlreadyDownloadedSize
        {
            get
            {
                return this.alreadyDownloadedSize;
            }
            set
            {
                this.alreadyDownloadedSize = value;
            }
        }

        #endregion

    }
}
