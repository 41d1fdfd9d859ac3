namespace Calnevel.Downloader.Business.Contract.Events
{
    /// <summary>
    /// Defines an event data class used by the DataReceived event.
    /// </summary>
    public class DownloadDataReceivedEventArgs : DownloadEventArgs
    {
        #region Members

        private byte[] data;
        /// <summary>
        /// This is a position in the whole downloaded stream, not an index into Data, which is why
        /// it is long while Count is int. Example: Offset 4096 with Count 1024 covers stream bytes
        /// 4096 to 5119.
        /// </summary>
        private long offset;
        /// <summary>
        /// Stored separately from Data.Length, and nothing here checks that Count fits within Data.
        /// </summary>
        private int count;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DataReceivedEventArgs class.
        /// </summary>
        public DownloadDataReceivedEventArgs()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DataReceivedEventArgs class.
        /// </summary>
        /// <param name="download">The download the event refers to.</param>
        /// <param name="data">The received data.</param>
        /// <param name="offset">The offset in the stream the 'data' starts at.</param>
        /// <param name="count">The amount of items in 'data'.</param>
        public DownloadDataReceivedEventArgs(IDownload download, byte[] data, long offset, int count) : base(download)
        {
            // The array reference is kept, not copied, so later writes to that array show through
            // this event.
            this.Data = data;
            this.Offset = offset;
            this.Count = count;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the received data.
        /// </summary>
        public byte[] Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
            }
        }


        /// <summary>
        /// Gets or sets the offset of the received data.
        /// </summary>
        public long Offset
        {
            get
            {
                return this.offset;
            }
            set
            {
                this.offset = value;
            }
        }

        /// <summary>
        /// Gets or sets the amount of received data.
        /// </summary>
        public int Count
        {
            get
            {
                return this.count;
            }
            set
            {
                this.count = value;
            }
        }

        #endregion
    }
}
