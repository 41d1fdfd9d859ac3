/*
 * Accumulates one user's statistics for a month as BusinessStatistixEntry values are fed in one
 * after another. Every counter starts at zero and changes with each Feed call.
 */
using System;

namespace Syrira.Corpus.Common
{
    public class BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics
    {
        private int distinctWorkingDays;
        private int secondsGained;
        private int keystrokesManuallyTyped;
        private int keystrokesPredicted;
        private int spellingCorrections;
        private int wordsCreated;
        private int totalWorkingSeconds;
        public int DistinctWorkingDays
        {
            get { return distinctWorkingDays; }
            set { distinctWorkingDays = value; }
        }

        public int SecondsGained
        {
            get { return secondsGained; }
            set { secondsGained = value; }
        }

        public int KeystrokesManuallyTyped
        {
            get { return keystrokesManuallyTyped; }
            set { keystrokesManuallyTyped = value; }
        }

        public int KeystrokesPredicted
        {
            get { return keystrokesPredicted; }
            set { keystrokesPredicted = value; }
        }

        public int SpellingCorrections
        {
            get { return spellingCorrections; }
            set { spellingCorrections = value; }
        }

        public int WordsCreated
        {
            get { return wordsCreated; }
            set { wordsCreated = value; }
        }

        public int TotalWorkingSeconds
        {
            get { return totalWorkingSeconds; }
            set { totalWorkingSeconds = value; }
        }

        /// <summary>
        /// Feeds the specified business statistix entry.
        /// </summary>
        /// <param name="e">The <see cref="BusinessStatistixEntry"/>.</param>
        public void Feed(BusinessStatistixEntry e)
        {
            // Working days keep the largest value seen instead of a sum. Feeding entries with 12
            // and 9 days leaves 12, not 21.
            this.DistinctWorkingDays = Math.Max(this.DistinctWorkingDays, e.DistinctWorkingDays);
            // The remaining counters are summed with default unchecked int addition, so a total
            // past int.MaxValue wraps to a negative number. Feeding the same entry twice doubles
            // them. e must not be null.
            this.SecondsGained += e.SecondsGained;
            this.KeystrokesManuallyTyped += e.KeystrokesManuallyTyped;
            this.KeystrokesPredicted += e.KeystrokesPredicted;
            this.SpellingCorrections += e.SpellingCorrections;
            this.WordsCreated += e.WordsCreated;
            this.TotalWorkingSeconds += e.TotalWorkingSeconds;
        }
    }
}
