namespace Syrira.Adapter.CentralWcfConnector.CentralPeripheralsWcfRef
{
    public partial class PeripheralsStatisticsEntry
    {
        #region Public Methods and Operators

        /// <summary>
        /// Adds the other entry's counts and times to this one and keeps the later LastUpdated.
        /// </summary>
        public void Aggregate(PeripheralsStatisticsEntry other)
        {
            if (other == null)
            {
                return;
            }

            ManuallyIncrementalKeystrokes += other.ManuallyIncrementalKeystrokes;
            SyriraedIncrementKeystrokes += other.SyriraedIncrementKeystrokes;
            WordsCreated += other.WordsCreated;
            Words_PredictiveSpelling += other.Words_PredictiveSpelling;
            TotalTimeGainedSeconds += other.TotalTimeGainedSeconds;
            TotalWorkingSeconds += other.TotalWorkingSeconds;
            if (other.LastUpdated > LastUpdated)
            {
                LastUpdated = other.LastUpdated;
            }
        }

        #endregion
    }
}
