/*
 * Groups three rank entries: the user's own, the next and the top. Each starts as a new instance
 * and is null only if a setter assigns null.
 */
namespace Syrira.Corpus.Common
{
    public class BusinessStatistixOutput_V2_RankData
    {
        private BusinessStatistixOutput_V2_RankDataEntry myRank = new BusinessStatistixOutput_V2_RankDataEntry();
        private BusinessStatistixOutput_V2_RankDataEntry nextRank = new BusinessStatistixOutput_V2_RankDataEntry();
        private BusinessStatistixOutput_V2_RankDataEntry topRank = new BusinessStatistixOutput_V2_RankDataEntry();
        public BusinessStatistixOutput_V2_RankDataEntry MyRank
        {
            get { return myRank; }
            set { myRank = value; }
        }

        public BusinessStatistixOutput_V2_RankDataEntry NextRank
        {
            get { return nextRank; }
            set { nextRank = value; }
        }

        public BusinessStatistixOutput_V2_RankDataEntry TopRank
        {
            get { return topRank; }
            set { topRank = value; }
        }

        /// <summary>
        /// Only a null MyRank counts as empty here. A present entry with Rank 0, which that entry's
        /// own IsEmpty reports as empty, still returns false.
        /// </summary>
        public bool HasEmptyData()
        {
            if (this.MyRank == null) return true;

            return false;
        }
    }
}
