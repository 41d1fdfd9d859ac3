namespace Calnevel.Downloader.Business.Contract
{
    using System;

    /// <summary>
    /// Defines a range of bytes to be downloaded.
    /// </summary>
    public class DownloadRange
    {
        #region Members

        /// <summary>
        /// Neither value is checked, so zero or negative starts and lengths are kept as given.
        /// </summary>
        private long start;
        private long length;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DownloadRange class.
        /// </summary>
        public DownloadRange()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DownloadRange class.
        /// </summary>
        /// <param name="start">The first byte to start reading.</param>
        /// <param name="length">The amount of bytes to read.</param>
        public DownloadRange(long start, long length)
        {
            this.Start = start;
            this.Length = length;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the first byte to read.
        /// </summary>
        /// <value>The start.</value>
        public long Start
        {
            get 
            { 
                return this.start; 
            }
            set 
            {
                this.start = value; 
            }
        }


        /// <summary>
        /// Gets or sets the amount of bytes to read.
        /// </summary>
        /// <value>The amount of bytes to read</value>
        public long Length
        {
            get 
            { 
                return this.length; 
            }
            set 
            { 
                this.length = value; 
            }
        }

        /// <summary>
        /// Index of the last byte, counted inclusively. Example: Start 100 and Length 50 give End
        /// 149. With Length 0, End is Start - 1.
        /// </summary>
        public long End
        {
            get
            {
                return this.Start + this.Length - 1;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Determines whether the specified object equals this range.
        /// </summary>
        /// <returns>true if equal, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // An object of another type becomes null here, and the typed overload returns false
            // for it.
            DownloadRange vs = obj as DownloadRange;
            return this.Equals(vs);
        }

        /// <summary>
        /// Determines if one instance of DownloadRange equals another.
        /// </summary>
        /// <param name="r">the DownloadRange to check</param>
        /// <returns>true if equal, otherwise false.</returns>
        public bool Equals(DownloadRange r)
        {
            if ((object)r == null)
            {
                return false;
            }

            // Two ranges are equal when Start and Length match. End follows from these two, so it
            // needs no separate comparison.
            return this.Start == r.Start && this.Length == r.Length;
        }


        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Start and End both follow from the compared fields, so equal ranges always get equal
            // hash codes. The long product is cast to int, so large values wrap.
            return (int)(13 * this.Start * this.End);
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="a">DownloadRange a</param>
        /// <param name="b">DownloadRange b</param>
        /// <returns>true if equal, false otherwise</returns>
        public static bool operator ==(DownloadRange a, DownloadRange b)
        {
            // The same reference is equal without calling Equals. This includes both sides being
            // null.
            if (Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // Only one side can be null at this point, so the ranges differ.
            if (((object)a == (object)null) || ((object)b == (object)null))
            {
                return false;
            }

            if ((object)a != null)
            {
                return a.Equals(b);
            }
            else
            {
                return b.Equals(a);
            }
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="a">DownloadRange a</param>
        /// <param name="b">DownloadRange b</param>
        /// <returns>true if different, false otherwise</returns>
        public static bool operator !=(DownloadRange a, DownloadRange b)
        {
            // Defined through == so the two operators can never disagree.
            return !(a == b);
        }
        #endregion
    }
}
