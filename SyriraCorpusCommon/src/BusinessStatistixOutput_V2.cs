using System;
using Syrira.Corpus.Common.LKCompression;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Corpus.Common
{
    /// <summary>
    /// Snapshot of one user's rank, network and monthly data. It is stored as JSON in a compressed
    /// file keyed by the user's guid.
    /// </summary>
    public class BusinessStatistixOutput_V2
    {
        private BusinessStatistixOutput_V2_RankData rankData = new BusinessStatistixOutput_V2_RankData();
        private BusinessStatistixOutput_V2_NetworkData network = new BusinessStatistixOutput_V2_NetworkData();
        private BusinessStatistixOutput_V2_MonthlyAggregatedData aggregatedMonthlyEntries = new BusinessStatistixOutput_V2_MonthlyAggregatedData();
        private Guid personalUserGuid;
        private DateTime lastSync;
        public Guid PersonalUserGuid
        {
            get { return personalUserGuid; }
            set { personalUserGuid = value; }
        }

        public DateTime LastSync
        {
            get { return lastSync; }
            set { lastSync = value; }
        }

        public BusinessStatistixOutput_V2_RankData RankData
        {
            get { return rankData; }
            set { rankData = value; }
        }

        public BusinessStatistixOutput_V2_NetworkData Network
        {
            get { return network; }
            set { network = value; }
        }

        public BusinessStatistixOutput_V2_MonthlyAggregatedData AggregatedMonthlyEntries
        {
            get { return aggregatedMonthlyEntries; }
            set { aggregatedMonthlyEntries = value; }
        }

        /// <summary>
        /// Saves the compressed content to file.
        /// </summary>
        /// <param name="path">The file path.</param>
        public void Save(string path)
        {
            try
            {
                string json = this.JsonSerialize();
                // The key is the lower-cased PersonalUserGuid string, so Load must be given the
                // same guid to read the file back. Any exception is caught here and not reported
                // to the caller.
                path.SyriraBanksCompressAndSaveToFile(this.PersonalUserGuid.ToString().ToLower(), json);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads business statistix output from archived path.
        /// </summary>
        /// <param name="userGuid">The user guid.</param>
        /// <param name="path">The file path to archived business statistix data.</param>
        /// <returns>The business statistix output.</returns>
        public static BusinessStatistixOutput_V2 Load(Guid userGuid, string path)
        {
            BusinessStatistixOutput_V2 output;
            string json;
            try
            {
                // A missing or zero-length file returns null before decompression is attempted.
                // A file that fails to decompress or deserialize also gives null.
                if (!path.IsFileExists()) return null;
                if (path.SafeFileLengthInBytes() == 0) return null;
                json = path.SyriraBanksDecompressAndOpenFile(userGuid.ToString().ToLower());
                if (json.IsNullOrEmpty()) return null;
                output = json.JsonDeserialize<BusinessStatistixOutput_V2>();
            }
            catch
            {
                return null;
            }
            // A snapshot whose network reports no users is treated as absent, so callers get null
            // rather than an empty object.
            return (output == null || !output.HasNetworkData()) ? null : output;
        }

        private bool HasNetworkData()
        {
            // Network can be null after deserialisation if the JSON holds null for it.
            return (this.Network != null && this.Network.OverallUsers_Count > 0); 
        }
    }
}
