namespace Calnevel.Downloader.Business.Contract
{
    using System;

    /// <summary>
    /// Contains information about the size and range support of a specific download.
    /// </summary>
    public class DownloadCheckResult
    {
        #region Members

        /// <summary>
        /// Plain data holder. Nothing here checks that the fields agree, so whoever runs the check
        /// sets each one.
        /// </summary>
        private bool success;
        private long size;
        /// <summary>
        /// Nullable because the size may be found without an HTTP request. In that case it stays
        /// null, meaning no status code was received.
        /// </summary>
        private int? statusCode;
        /// <summary>
        /// Defaults to false, so a result that never sets it reports the source as not resumable.
        /// </summary>
        private bool supportsResume;
        /// <summary>
        /// Success is not derived from this field, so both must be set by the caller. This stays
        /// null when the check succeeded.
        /// </summary>
        private Exception exception;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the check was successful or if an exception was thrown.
        /// </summary>
        public bool Success
        {
            get
            {
                return this.success;
            }

            set
            {
                this.success = value;
            }
        }

        /// <summary>
        /// Gets or sets the total size of the content to download
        /// </summary>
        public long Size
        {
            get
            {
                return this.size;
            }

            set
            {
                this.size = value;
            }
        }

        /// <summary>
        /// Gets or sets the status code of the HTTP response if an HTTP request was used to get the download size.
        /// </summary>
        public int? StatusCode
        {
            get
            {
                return this.statusCode;
            }

            set
            {
                this.statusCode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the download source supports resuming dowloads.
        /// </summary>
        public bool SupportsResume
        {
            get
            {
                return this.supportsResume;
            }

            set
            {
                this.supportsResume = value;
            }
        }

        /// <summary>
        /// Gets or sets the exception if the check fails.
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
