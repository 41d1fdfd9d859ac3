/*
 * Holds one user's statistics as a list of entries plus an all-time aggregate, and reads and
 * writes them as JSON. Save serializes the object and passes it on with the lowercase user GUID,
 * and it swallows any failure. Load runs cheap checks first (file exists, non-empty, GUID-shaped
 * name), then reads the file, deserializes it and, unless told otherwise, rejects records that
 * hold no data. CreateEmpty makes a record that fails that data test, so it only loads back when
 * allowEmptyContent is true.
 */
using System;
using Syrira.Infra.CommonExtensions;
using Syrira.Corpus.Common.LKCompression;
using System.IO;
using System.Collections.Generic;

namespace Syrira.Corpus.Common
{
    public class BusinessStatistixFeed_V2
    {
        Guid m_UserGuid;
        public Guid UserGuid
        {
            get { return m_UserGuid; }
            set { m_UserGuid = value; }
        }

        /// <summary>
        /// The initializer makes a new instance start with a usable metadata object rather than
        /// null.
        /// </summary>
        V2_PerUserData_Metadata m_Metadata = new V2_PerUserData_Metadata();
        public V2_PerUserData_Metadata Metadata
        {
            get { return m_Metadata; }
            set { m_Metadata = value; }
        }

        /// <summary>
        /// Starts empty, not null. This way CreateEmpty and the validity check can use the list
        /// without first assigning it.
        /// </summary>
        List<BusinessStatistixEntry> m_MonthEntries = new List<BusinessStatistixEntry>();
        public List<BusinessStatistixEntry> MonthEntries
        {
            get { return m_MonthEntries; }
            set { m_MonthEntries = value; }
        }

        /// <summary>
        /// Starts as an all-zero entry, so PerUser_SeemsValid can read SecondsGained on a new
        /// instance.
        /// </summary>
        BusinessStatistixEntry m_Aggregated_Eternity = new BusinessStatistixEntry();
        public BusinessStatistixEntry Aggregated_Eternity
        {
            get { return m_Aggregated_Eternity; }
            set { m_Aggregated_Eternity = value; }
        }

        /// <summary>
        /// Every exception is swallowed, so the caller cannot tell a failed write from a successful
        /// one.
        /// </summary>
        public void Save(string path)
        {
            try
            {
                var content = this.JsonSerialize();

                path.SyriraBank_Feeds_Business_StatistixFeed(UserGuid.ToString().ToLower(), content);
            }
            catch
            { }
        }

        /// <summary>
        /// allowEmptyContent skips only the final data test; null content or a null deserialize
        /// result still gives null. Example: a record saved from CreateEmpty has no entries and
        /// zero seconds, so it loads only when this flag is true.
        /// </summary>
        public static BusinessStatistixFeed_V2 Load(FileInfo fileInfo, bool allowEmptyContent=false)
        {
            try
            {
                // Exists is checked before Length because FileInfo.Length throws on a missing
                // file. That exception would be caught anyway, but this returns null without it.
                if (fileInfo.Exists == false)
                    return null;

                if(fileInfo.Length == 0)
                    return null;

                var guid = Guid.Empty;
                if (
                    Guid.TryParse(
                        fileInfo.FullName.FromFilenameOnlyToFilenameWithoutExtension(),
                        out guid) == false)
                    return null;

                var content =
                    fileInfo.FullName.Feeds_Business_StatistixFeed(guid.ToString().ToLower());

                if (content.IsNullOrEmpty())
                    return null;

                var retval =
                    content.JsonDeserialize<BusinessStatistixFeed_V2>();

                if (retval == null)
                    return null;

                // The caller asked for the record even if it holds no statistics, so the data test
                // is skipped.
                if (allowEmptyContent)
                    return retval;

                // A record with no entries and nothing gained counts as empty and is dropped.
                if (retval.PerUser_SeemsValid() == false)
                    return null;

                return retval;
            }
            catch
            { }

            return null;
        }

        /// <summary>
        /// Either check is enough on its own. Example: no month entries with eternity SecondsGained
        /// 0 gives false; one month entry that is all zeros gives true; no entries but
        /// SecondsGained 5 gives true.
        /// </summary>
        bool PerUser_SeemsValid()
        {
            if (MonthEntries.SafeAny())
                return true ;

            if (Aggregated_Eternity.SecondsGained > 0)
                return true;

            return false;
        }


        /// <summary>
        /// The result has no month entries and a zero aggregate, so Load rejects it unless
        /// allowEmptyContent is true.
        /// </summary>
        public static BusinessStatistixFeed_V2 CreateEmpty(Guid guid)
        {
            return new BusinessStatistixFeed_V2() { UserGuid = guid };
        }


    }


    /// <summary>
    /// One set of counters, with the fields as they stand. The same shape is used for each item in
    /// MonthEntries and for the all-time aggregate.
    /// </summary>
    public class BusinessStatistixEntry
    {
        int m_AdapterID;
        string m_Language3Iso;
        int m_Year;
        int m_Month;
        int m_DistinctWorkingDays;
        int m_SecondsGained;
        int m_KeystrokesManuallyTyped;
        int m_KeystrokesPredicted;
        int m_SpellingCorrections;
        int m_WordsCreated;
        int m_TotalWorkingSeconds;

        public int AdapterID
        {
            get { return m_AdapterID; }
            set { m_AdapterID = value; }
        }

        public string Language3Iso
        {
            get { return m_Language3Iso; }
            set { m_Language3Iso = value; }
        }

        public int Year
        {
            get { return m_Year; }
            set { m_Year = value; }
        }

        public int Month
        {
            get { return m_Month; }
            set { m_Month = value; }
        }

        public int DistinctWorkingDays
        {
            get { return m_DistinctWorkingDays; }
            set { m_DistinctWorkingDays = value; }
        }

        public int SecondsGained
        {
            get { return m_SecondsGained; }
            set { m_SecondsGained = value; }
        }

        public int KeystrokesManuallyTyped
        {
            get { return m_KeystrokesManuallyTyped; }
            set { m_KeystrokesManuallyTyped = value; }
        }

        public int KeystrokesPredicted
        {
            get { return m_KeystrokesPredicted; }
            set { m_KeystrokesPredicted = value; }
        }

        public int SpellingCorrections
        {
            get { return m_SpellingCorrections; }
            set { m_SpellingCorrections = value; }
        }

        public int WordsCreated
        {
            get { return m_WordsCreated; }
            set { m_WordsCreated = value; }
        }

        public int TotalWorkingSeconds
        {
            get { return m_TotalWorkingSeconds; }
            set { m_TotalWorkingSeconds = value; }
        }
    }
}
