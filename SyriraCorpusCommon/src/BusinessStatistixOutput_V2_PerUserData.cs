/*
 * Defines per-user data for the second output format. It pairs a metadata record of install dates,
 * tutorial flags and feature switches with a map of monthly statistics. Both members start as
 * empty instances, so a newly constructed object can be filled without null checks. Their setters
 * still accept any value, including null. The aggregated monthly data keys these objects by user
 * guid.
 */
using System;
using System.Collections.Generic;

namespace Syrira.Corpus.Common
{
    public class BusinessStatistixOutput_V2_PerUserData
    {
        private V2_PerUserData_Metadata metadata = new V2_PerUserData_Metadata();
        /// <summary>
        /// The note below expects each key to be the first day of a month. Nothing here normalizes
        /// the keys, so a date with any other day or time becomes a separate entry for the same
        /// month.
        /// </summary>
        private Dictionary<DateTime, BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics> monthlyStatistics = new Dictionary<DateTime, BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics>();
        public V2_PerUserData_Metadata Metadata
        {
            get { return metadata; }
            set { metadata = value; }
        }

        /// <summary>
        /// Gets or sets the monthly.
        /// <note>Key is first of month</note>
        /// </summary>
        public Dictionary<DateTime, BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics> MonthlyStatistics
        {
            get { return monthlyStatistics; }
            set { monthlyStatistics = value; }
        }
    }

    /// <summary>
    /// A plain settings holder. Until a value is assigned, each flag is false, the version is 0.0
    /// and both dates are DateTime.MinValue.
    /// </summary>
    public class V2_PerUserData_Metadata
    {
        private double installedVersion;
        private bool completedPredictiveTypingTutorial;
        private bool completedAnywhereTutorial;
        /// <summary>
        /// An unassigned date stays DateTime.MinValue. A reader must check for that value to tell
        /// it apart from a real date.
        /// </summary>
        private DateTime firstTimeInstallationDate;
        private DateTime lastTimeUpgradeDate;
        private bool isSyriraEnabled;
        private bool isAnywhereEnabled;
        private bool isSoundAssistanceEnabled;

        public double InstalledVersion
        {
            get
            {
                return this.installedVersion;
            }
            set
            {
                this.installedVersion = value;
            }
        }

        public bool CompletedPredictiveTypingTutorial
        {
            get
            {
                return this.completedPredictiveTypingTutorial;
            }
            set
            {
                this.completedPredictiveTypingTutorial = value;
            }
        }

        public bool CompletedAnywhereTutorial
        {
            get
            {
                return this.completedAnywhereTutorial;
            }
            set
            {
                this.completedAnywhereTutorial = value;
            }
        }

        public DateTime FirstTimeInstallationDate
        {
            get
            {
                return this.firstTimeInstallationDate;
            }
            set
            {
                this.firstTimeInstallationDate = value;
            }
        }

        public DateTime LastTimeUpgradeDate
        {
            get
            {
                return this.lastTimeUpgradeDate;
            }
            set
            {
                this.lastTimeUpgradeDate = value;
            }
        }

        public bool IsSyriraEnabled
        {
            get
            {
                return this.isSyriraEnabled;
            }
            set
            {
                this.isSyriraEnabled = value;
            }
        }

        public bool IsAnywhereEnabled
        {
            get
            {
                return this.isAnywhereEnabled;
            }
            set
            {
                this.isAnywhereEnabled = value;
            }
        }

        public bool IsSoundAssistanceEnabled
        {
            get
            {
                return this.isSoundAssistanceEnabled;
            }
            set
            {
                this.isSoundAssistanceEnabled = value;
            }
        }
    }
}
