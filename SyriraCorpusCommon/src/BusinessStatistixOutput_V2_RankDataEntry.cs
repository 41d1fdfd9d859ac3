using System;
using System.Collections.Generic;

namespace Syrira.Corpus.Common
{
    /// <summary>
    /// One rank position with its totals and values per month.
    /// </summary>
    public class BusinessStatistixOutput_V2_RankDataEntry
    {
        private int rank;
        private int timeGainedInSeconds;
        private int keystrokesPredicted;
        /// <summary>
        /// Keys are full DateTime values, so the same month with a different day or time part
        /// becomes a separate key.
        /// </summary>
        private Dictionary<DateTime, int> monthlyStatistics = new Dictionary<DateTime, int>();
        /// <summary>
        /// Gets or sets the rank.
        /// </summary>
        public int Rank
        {
            get { return rank; }
            set { rank = value; }
        }

        /// <summary>
        /// Gets or sets time gained.
        /// </summary>
        public int TimeGainedInSeconds
        {
            get { return timeGainedInSeconds; }
            set { timeGainedInSeconds = value; }
        }

        /// <summary>
        /// Gets or sets keystrokes predicted.
        /// </summary>
        public int KeystrokesPredicted
        {
            get { return keystrokesPredicted; }
            set { keystrokesPredicted = value; }
        }

        /// <summary>
        /// Gets or sets monthly basis statistics for the time period
        /// </summary>
        public Dictionary<DateTime,int> MonthlyStatistics { 
            get
            {
                return monthlyStatistics;
            }
            set
            {
                this.monthlyStatistics = value;
            }
        }

        public bool IsEmpty()
        {
            // A new entry has Rank 0 by default, so 0 marks an entry that has not been ranked.
            // Real ranks must therefore start at 1 for this check to work.
            return Rank == 0;
        }
    }
}
