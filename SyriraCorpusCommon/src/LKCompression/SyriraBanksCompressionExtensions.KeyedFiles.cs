namespace Syrira.Corpus.Common.LKCompression
{
    using ICSharpCode.SharpZipLib.Zip;
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Keyed files: a zip whose password is the given key (the lower-case user GUID; none when the
    /// key is null or empty). A corpus file holds a words entry and a sequences entry, a statistix
    /// file one JSON entry. A null section writes no entry and reads back as null.
    /// </summary>
    public static partial class SyriraBanksCompressionExtensions
    {
        private const string CorpusWordsEntry = "words.txt";
        private const string CorpusSequencesEntry = "sequences.txt";
        private const string StatistixEntry = "statistix.json";
        private const int KeyedFileCompressionLevel = 7;

        #region Per-language corpus file (plexus feed and output)

        public static void SaveToFile(string path, string key, string words, string sequences)
        {
            path.WriteKeyedFile(key, CorpusWordsEntry, words, CorpusSequencesEntry, sequences);
        }

        public static void LkSafeCreatePerLanguageCorpusCompressedFile(this string path, string userGuidKey, string words, string sequences)
        {
            SaveToFile(path, userGuidKey, words, sequences);
        }

        public static string ToAbsoluteLanguageCorpusFileExtractedContent(this string path, string userGuidKey)
        {
            return path.ReadKeyedFileEntry(userGuidKey, CorpusWordsEntry);
        }

        public static string ToAbsoluteLanguageCorpusFileExtractedSequencesContent(this string path, string userGuidKey)
        {
            return path.ReadKeyedFileEntry(userGuidKey, CorpusSequencesEntry);
        }

        public static string LoadLocalSemanticNetworkFromFile(string path)
        {
            return path.ReadKeyedFileEntry(null, CorpusWordsEntry);
        }

        public static string LoadLocallyLinkedSequencesFromFile(string path)
        {
            return path.ReadKeyedFileEntry(null, CorpusSequencesEntry);
        }

        #endregion

        #region Statistix feed and output

        public static void SyriraBanksCompressAndSaveToFile(this string path, string userGuidKey, string json)
        {
            path.WriteKeyedFile(userGuidKey, StatistixEntry, json);
        }

        public static string SyriraBanksDecompressAndOpenFile(this string path, string userGuidKey)
        {
            return path.ReadKeyedFileEntry(userGuidKey, StatistixEntry);
        }

        public static void SyriraBank_Feeds_Business_StatistixFeed(this string path, string userGuidKey, string json)
        {
            path.SyriraBanksCompressAndSaveToFile(userGuidKey, json);
        }

        public static string Feeds_Business_StatistixFeed(this string path, string userGuidKey)
        {
            return path.SyriraBanksDecompressAndOpenFile(userGuidKey);
        }

        #endregion

        #region Keyed file

        /// <param name="entryNamesAndContents">Pairs of entry name and text</param>
        private static void WriteKeyedFile(this string path, string key, params string[] entryNamesAndContents)
        {
            using (var fs = File.Create(path))
            using (var stream = new ZipOutputStream(fs))
            {
                stream.SetLevel(KeyedFileCompressionLevel);
                stream.Password = key;

                for (int i = 0; i < entryNamesAndContents.Length; i += 2)
                {
                    if (entryNamesAndContents[i + 1] == null)
                        continue;

                    byte[] content = Encoding.UTF8.GetBytes(entryNamesAndContents[i + 1]);
                    stream.PutNextEntry(new ZipEntry(entryNamesAndContents[i]) { DateTime = DateTime.Now, Size = content.Length });
                    stream.Write(content, 0, content.Length);
                    stream.CloseEntry();
                }

                stream.IsStreamOwner = true;
                stream.Close();
            }
        }

        private static string ReadKeyedFileEntry(this string path, string key, string entryName)
        {
            ZipFile zipFile = null;
            try
            {
                zipFile = new ZipFile(File.OpenRead(path)) { Password = key };

                ZipEntry zipEntry = zipFile.GetEntry(entryName);
                if (zipEntry == null)
                    return null;

                using (StreamReader sreader = new StreamReader(zipFile.GetInputStream(zipEntry), Encoding.UTF8))
                    return sreader.ReadToEnd();
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.IsStreamOwner = true;
                    zipFile.Close();
                }
            }
        }

        #endregion
    }
}
