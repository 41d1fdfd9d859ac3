using System;
using System.Collections.Generic;
using Syrira.Corpus.Common;

namespace Syrira.Model.Semantix.Algorithm
{
    /// <summary>
    /// Sums business statistics entries. Entries of one month (other adapters or languages) share
    /// its working days, so a month counts its largest DistinctWorkingDays and the months add up.
    /// </summary>
    public class BusinessStatistixEntry_OutputAggregator
    {
        private readonly Dictionary<DateTime, BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics> mMonths = new Dictionary<DateTime, BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics>();

        public void Feed(BusinessStatistixEntry entry)
        {
            var month = new DateTime(entry.Year, entry.Month, 1);
            if (!mMonths.ContainsKey(month))
            {
                mMonths.Add(month, new BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics());
            }
            mMonths[month].Feed(entry);
        }

        public BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics Export()
        {
            var total = new BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics();
            foreach (var month in mMonths.Values)
            {
                total.DistinctWorkingDays += month.DistinctWorkingDays;
                total.SecondsGained += month.SecondsGained;
                total.KeystrokesManuallyTyped += month.KeystrokesManuallyTyped;
                total.KeystrokesPredicted += month.KeystrokesPredicted;
                total.SpellingCorrections += month.SpellingCorrections;
                total.WordsCreated += month.WordsCreated;
                total.TotalWorkingSeconds += month.TotalWorkingSeconds;
            }
            return total;
        }
    }
}
