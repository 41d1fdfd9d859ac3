namespace Calnevel.Downloader.Business.Contract.Exceptions
{
    using System;

    /// <summary>
    /// Represents an exception that occurs when the check performed before a download failed.
    /// </summary>
    public class DownloadCheckNotSuccessfulException : Exception
    {
        #region Members

        /// <summary>
        /// Kept with the exception so a handler can read the size, status code and resume support
        /// of the failed check.
        /// </summary>
        private DownloadCheckResult downloadCheckResult;

        
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DownloadCheckNotSuccessfulException class.
        /// </summary>
        /// <param name="message">Additional message</param>
        /// <param name="inner">The exception that caused failure</param>
        /// <param name="downloadCheckResult">The failed download check result</param>
        public DownloadCheckNotSuccessfulException(string message, Exception inner, DownloadCheckResult downloadCheckResult)
            : base(message, inner)
        { 
            // Stored as given and may be null. The setter is private, so the value cannot change
            // after construction.
            this.DownloadCheckResult = downloadCheckResult;
        }
        #endregion

        #region Properties


        /// <summary>
        /// Gets the result of the failed download check.
        /// </summary>
        public DownloadCheckResult DownloadCheckResult
        {
            get
            {
                return this.downloadCheckResult;
            }
            private set
            {
                this.downloadCheckResult = value;
            }
        }


        #endregion
    }
}
