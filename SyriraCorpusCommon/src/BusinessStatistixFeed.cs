/*
 * Keeps four statistics values for one user and moves them to and from storage as JSON. Save
 * serializes the object and hands the text to a path extension along with the user GUID in
 * lowercase. Load works the other way: it takes the GUID back from the file name and reads with
 * that same lowercase GUID, so it only reads files whose name without extension parses as a GUID.
 */
using System;
using Syrira.Infra.CommonExtensions;
using Syrira.Corpus.Common.LKCompression;
using System.IO;

namespace Syrira.Corpus.Common
{
    public class BusinessStatistixFeed
    {
        private Guid m_UserGuid;
        private int m_SecondsGained;
        private double m_AverageEfficiency;
        private int m_PredictedWords;

        public Guid UserGuid
        {
            get { return m_UserGuid; }
            set { m_UserGuid = value; }
        }

        public int SecondsGained
        {
            get { return m_SecondsGained; }
            set { m_SecondsGained = value; }
        }

        public double AverageEfficiency
        {
            get { return m_AverageEfficiency; }
            set { m_AverageEfficiency = value; }
        }

        public int PredictedWords
        {
            get { return m_PredictedWords; }
            set { m_PredictedWords = value; }
        }

        public void Save(string path)
        {
            var content = this.JsonSerialize();

            // The GUID is lowercased here, and Load lowercases the GUID it parses, so both sides
            // pass the same string.
            path.SyriraBank_Feeds_Business_StatistixFeed(UserGuid.ToString().ToLower(), content);
        }

        /// <summary>
        /// Returns null when the file name without extension is not a GUID, the file is
        /// zero-length, the content is empty, or reading or deserializing fails, as V2 does.
        /// </summary>
        public static BusinessStatistixFeed Load(FileInfo fileInfo)
        {
            // TryParse fills this in, and the lowercase form of it is later used as the read key.
            var guid = Guid.Empty;
            if (
                Guid.TryParse(
                    fileInfo.FullName.FromFilenameOnlyToFilenameWithoutExtension(),
                    out guid) == false)
                return null;

            // This check sits outside the try block, so any exception it throws reaches the caller
            // instead of turning into null.
            if (fileInfo.FullName.SafeFileLengthInBytes() == 0)
                return null;

            // Any exception from reading or deserializing lands in the catch block and becomes
            // null, so a bad file gives no error to the caller.
            try
            {
                var content =
                    fileInfo.FullName.Feeds_Business_StatistixFeed(guid.ToString().ToLower());

                if (content.IsNullOrEmpty())
                    return null;

                return
                    content.JsonDeserialize<BusinessStatistixFeed>();
            }
            catch
            {
                return null;
            }
        }
    }
}
