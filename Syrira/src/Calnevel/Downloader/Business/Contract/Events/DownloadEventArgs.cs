namespace Calnevel.Downloader.Business.Contract.Events
{
    /// <summary>
    /// Contains download events data.
    /// </summary>
    public class DownloadEventArgs
    {
        #region Members


        /// <summary>
        /// Base for all download events. It does not derive from System.EventArgs, so under .NET
        /// Framework 4.0 these types cannot be used with EventHandler&lt;T&gt;.
        /// </summary>
        private IDownload download;

        
        #endregion

        #region Properties


        /// <summary>
        /// Gets or sets the download.
        /// </summary>
        public IDownload Download
        {
            get
            {
                return this.download;

            }
            set
            {
                this.download = value;
            }
        }

        
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DownloadEventArgs class.
        /// </summary>
        public DownloadEventArgs()
        { }

        /// <summary>
        /// Initializes a new instance of the DownloadEventArgs class.
        /// </summary>
        /// <param name="download">The download the event refers to.</param>
        public DownloadEventArgs(IDownload download)
        { 
            // No null check here, so Download may be null.
            this.Download = download;
        }
        #endregion
    }
}
