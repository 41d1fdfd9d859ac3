/*
 * Holds network-wide counts of overall and active users plus a statistics entry that starts as a
 * new instance rather than null.
 */
namespace Syrira.Corpus.Common
{
    public class BusinessStatistixOutput_V2_NetworkData
    {
        private int overallUsersCount;
        private int activeUsersCount;
        private BusinessStatistixEntry eternityStatistics = new BusinessStatistixEntry();

        /// <summary>
        /// BusinessStatistixOutput_V2.Load discards a loaded file unless this count is above zero.
        /// </summary>
        public int OverallUsers_Count
        {
            get { return overallUsersCount; }
            set { overallUsersCount = value; }
        }

        public int ActiveUsers_Count
        {
            get { return activeUsersCount; }
            set { activeUsersCount = value; }
        }

        public BusinessStatistixEntry EternityStatistics
        {
            get { return eternityStatistics; }
            set { eternityStatistics = value; }
        }
    }
}
