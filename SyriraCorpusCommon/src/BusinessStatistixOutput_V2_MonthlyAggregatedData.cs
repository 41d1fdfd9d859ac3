using System;
using System.Collections.Generic;

namespace Syrira.Corpus.Common
{
    /// <summary>
    /// Combined monthly view for the user and their network. Each collection starts empty, so a
    /// fresh instance never returns null, but the setters accept null.
    /// </summary>
    public class BusinessStatistixOutput_V2_MonthlyAggregatedData
    {
        /// <summary>
        /// The notes require ActiveLanguages and ActiveApplications to hold unique values. List
        /// does not enforce this, so callers must not add duplicates.
        /// </summary>
        private List<string> activeLanguages = new List<string>();
        private List<int> activeApplications = new List<int>();
        private List<BusinessStatistixEntry> monthlyEntries = new List<BusinessStatistixEntry>();
        /// <summary>
        /// Each user guid can appear only once, so calling Add twice for the same user throws.
        /// </summary>
        private Dictionary<Guid, BusinessStatistixOutput_V2_PerUserData> perUserData = new Dictionary<Guid, BusinessStatistixOutput_V2_PerUserData>();
        /// <summary>
        /// Gets or sets active languages.
        /// <note>
        /// List of unique all the languages with respect to the user and his network corpuses (in <see cref="MonthlyEntries"/>)
        /// </note>
        /// </summary>
        public List<string> ActiveLanguages
        {
            get { return activeLanguages; }
            set { activeLanguages = value; }
        }
        /// <summary>
        /// Gets or sets the active applications.
        /// <note>
        /// List of unique all the active applications with respect to the user and his network corpuses (in <see cref="MonthlyEntries"/>)
        /// </note>
        /// </summary>
        public List<int> ActiveApplications
        {
            get { return activeApplications; }
            set { activeApplications = value; }
        }
        /// <summary>
        /// Gets or sets the monthly entries.
        /// <note>
        /// All the monthly corpus entries metadata for this user and his network.
        /// </note>
        /// </summary>
        public List<BusinessStatistixEntry> MonthlyEntries
        {
            get { return monthlyEntries; }
            set { monthlyEntries = value; }
        }
        /// <summary>
        /// Gets or sets the per user data.
        /// <note>
        /// Metadata and monthly statistics of each user, keyed by user guid.
        /// </note>
        /// </summary>
        public Dictionary<Guid, BusinessStatistixOutput_V2_PerUserData> PerUserData
        {
            get { return perUserData; }
            set { perUserData = value; }
        }
    }
}
