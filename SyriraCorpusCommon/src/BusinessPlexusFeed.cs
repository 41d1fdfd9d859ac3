/*
 * Holds one user's corpus of word and sequence frequency lists and writes or reads it as a
 * compressed file keyed by that user's GUID. Create builds a feed for writing, and SaveToFile
 * renders each list as "frequency:text" lines and passes both strings, with the lowercase GUID
 * string, to a compression helper. OpenForStreaming instead takes the GUID from the file name, and
 * StreamWords and StreamSequences pass that same lowercase GUID string to extraction helpers,
 * parse the lines back and hand each pair to a caller callback. A header class carries the GUID,
 * Language3Iso value and data kind, and extension methods map a data kind to a one-letter code and
 * read a GUID from a "name.ext" filename.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Syrira.Corpus.Common.LKCompression;
using Syrira.Infra.CommonExtensions;
using Syrira.Model.TextAnalysis.Sequencing;
using System.Collections.Generic;

namespace Syrira.Corpus.Common
{
    public class BusinessPlexusFeed
    {
        /// <summary>
        /// Set by both factories; its UserGuid, lowercased, is the key passed to every compress and
        /// extract call, so saving and streaming use the same key only when the GUID is the same.
        /// </summary>
        private BusinessPlexusFeedHeader _header;
        private List<Word> _words;
        private List<Sequence> _sequences;

        
        
        /// <summary>
        /// Builds a feed for writing; Words and Sequences stay null until the caller sets them.
        /// </summary>
        public static BusinessPlexusFeed Create(Guid userGuid, string language3Iso, PlexusDataKind plexusDataKind)
        {
            return new BusinessPlexusFeed
            {
                Header = BusinessPlexusFeedHeader.Create(userGuid, language3Iso, plexusDataKind)
            };

            
        }

        /// <summary>
        /// Returns null when the file's length is reported as zero or its name without extension is
        /// not a GUID; otherwise the parsed GUID goes into the header so the streaming methods can
        /// pass it to the extraction helpers.
        /// </summary>
        public static BusinessPlexusFeed OpenForStreaming(string language3Iso, PlexusDataKind plexusDataKind, FileInfo fileInfo)
        {
          
            var userGuid = Guid.Empty;
            if (fileInfo.FullName.SafeFileLengthInBytes() == 0)
                return null;
            if (!Guid.TryParse(fileInfo.FullName.FromFilenameOnlyToFilenameWithoutExtension(), out userGuid))
                return null;

            return new BusinessPlexusFeed
            {
                Header = BusinessPlexusFeedHeader.Create(userGuid, language3Iso, plexusDataKind)
            };

        }

        /// <summary>
        /// Private, so instances come only from Create or OpenForStreaming.
        /// </summary>
        private BusinessPlexusFeed()
        {
        }

        public BusinessPlexusFeedHeader Header
        {
            get { return _header; }
            set { _header = value; }
        }

        public List<Word> Words
        {
            get { return _words; }
            set { _words = value; }
        }

        public List<Sequence> Sequences
        {
            get { return _sequences; }
            set { _sequences = value; }
        }

        /// <summary>
        /// Each word becomes "frequency:word" and each sequence "frequency:w1 w2" with its words
        /// joined by single spaces, lines separated by Environment.NewLine; e.g. a sequence with
        /// Frequency 3 and Words ["new","york"] becomes "3:new york". A list with no items leaves
        /// its string null. Header must be non-null or the last line throws.
        /// </summary>
        public void SaveToFile(string destFilePath)
        {
            string wordsString = null;
            string sequencesString = null;

            if (Words.SafeAny())
                wordsString = Words.SafeConvertAll(e =>
                    "{0}:{1}".SafeFormat(e.Frequency, e.WordString)).JoinByString(Environment.NewLine);

            if (Sequences.SafeAny())
                sequencesString = Sequences.SafeConvertAll(e => "{0}:{1}".SafeFormat(e.Frequency, e.Words.JoinByString(" "))).JoinByString(Environment.NewLine);
       
            destFilePath.LkSafeCreatePerLanguageCorpusCompressedFile(Header.UserGuid.ToString().ToLower(), wordsString, sequencesString);
        }

        #region Streaming API

        /// <summary>
        /// Extracts the word content for this feed's lowercase GUID, splits it into lines and calls
        /// wordHandler(word, frequency) for each valid line until maxWords calls have been made,
        /// returning that count. Lines with no ':', a frequency that parses to 0 or an empty word
        /// are skipped and not counted. Example: "12: the end" calls wordHandler("the end", 12).
        /// </summary>
        public int StreamWords(FileInfo fileInfo, Action<string, int> wordHandler, int maxWords = int.MaxValue)
        {
            int wordsCounter = 0;
            try
            {
                  
                var corpusContent = fileInfo.FullName.ToAbsoluteLanguageCorpusFileExtractedContent(Header.UserGuid.ToString().ToLower());
                if (corpusContent.IsNullOrEmpty())
                    return 0;

                // Splitting on Environment.NewLine mirrors how SaveToFile joined the lines;
                // RemoveEmptyEntries drops blank lines.
                var lines = corpusContent.Split(new[] {Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries);
                if (lines.IsNullOrEmpty())
                    return 0;

                // A maxWords of 0 or less means the body never runs and 0 is returned.
                for (int i = 0; i < lines.Length && wordsCounter < maxWords; i++)
                {
                    var line = lines[i];

                    if (line.IsNullOrEmpty())
                        continue;

                    var parts = line.Split(new[] { ':' }, 2);
                    // Only the first ':' splits the line, so a word containing ':' is kept whole.
                    if (parts.SafeCount() != 2)
                        continue;

                    // A result of 0 skips the line, so entries saved with frequency 0 never reach
                    // the handler.
                    int frequency = parts[0].Trim().ParseToInteger();
                    if (frequency == 0)
                        continue;

                    string wordStr = parts[1].Trim();
                    if (wordStr.IsNullOrEmpty())
                        continue;

                    wordHandler(wordStr, frequency);
                    wordsCounter++;
                }
            }
            catch
            {
                // Any exception, including one thrown by wordHandler, ends streaming and returns
                // the count so far; handler calls already made stand.
                return wordsCounter;
            }

            return wordsCounter;
        }

        /// <summary>
        /// Same parsing as StreamWords but reads through the sequences extractor and has no limit;
        /// the handler gets the space-joined sequence as one string, e.g. "3:new york" gives ("new
        /// york", 3).
        /// </summary>
        public int StreamSequences(FileInfo fileInfo, Action<string, int> sequenceHandler)
        {
            int sequencesCounter = 0;

            string corpusContent;
            try
            {
                corpusContent = fileInfo.FullName.ToAbsoluteLanguageCorpusFileExtractedSequencesContent(Header.UserGuid.ToString().ToLower());

                if (corpusContent.IsNullOrEmpty())
                    return 0;

                var lines = corpusContent.Split(new[] {Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries);
                if (lines.IsNullOrEmpty())
                    return 0;

                for (int i = 0; i < lines.Length; i++)
                {
                    var line = lines[i];

                    if (line.IsNullOrEmpty())
                        continue;

                    var parts = line.Split(new[] { ':' }, 2);
                    // Only the first ':' splits the line, so a sequence containing ':' is kept whole.
                    if (parts.SafeCount() != 2)
                        continue;

                    int frequency = parts[0].Trim().ParseToInteger();
                    if (frequency == 0)
                        continue;

                    string sequenceStr = parts[1].Trim();
                    if (sequenceStr.IsNullOrEmpty())
                        continue;

                    sequenceHandler(sequenceStr, frequency);
                    sequencesCounter++;
                }

            }
            catch
            {
                // An exception ends the loop and returns the partial count, as in StreamWords.
                return sequencesCounter;
            }

            return sequencesCounter;
        }

        #endregion


    }

    /// <summary>
    /// Plain holder of the user GUID, Language3Iso value and data kind; Create sets all three at
    /// once.
    /// </summary>
    public class BusinessPlexusFeedHeader
    {
        private Guid _userGuid;
        private string _language3Iso;
        private PlexusDataKind _plexusDataKind;

        public static BusinessPlexusFeedHeader Create(Guid userGuid, string language3Iso, PlexusDataKind plexusDataKind)
        {
            return new BusinessPlexusFeedHeader
            {
                UserGuid = userGuid,
                Language3Iso = language3Iso,
                PlexusDataKind = plexusDataKind
            };
        }

        private BusinessPlexusFeedHeader()
        {
        }

        public Guid UserGuid
        {
            get { return _userGuid; }
            set { _userGuid = value; }
        }

        public string Language3Iso
        {
            get { return _language3Iso; }
            set { _language3Iso = value; }
        }

        public PlexusDataKind PlexusDataKind
        {
            get { return _plexusDataKind; }
            set { _plexusDataKind = value; }
        }
    }

    public static class SyriraSemantixFileHeaderExtensions
    {
        /// <summary>
        /// Every kind other than Words maps to "S".
        /// </summary>
        public static string SemantixKindShortString(this PlexusDataKind plexusDataKind)
        {
            if (plexusDataKind == PlexusDataKind.Words)
                return "W";

            return "S";
        }

        /// <summary>
        /// Returns Guid.Empty for null or empty input, for a name that does not split into exactly
        /// two parts on '.', e.g. "a.b.zip" or a name with no extension, and for a first part that
        /// is not a GUID.
        /// </summary>
        public static Guid ParseGuidFromSemantixFilename(this string filenameOnlyWithExtension)
        {
            if (filenameOnlyWithExtension.IsNullOrEmpty())
                return Guid.Empty;

            var parts = filenameOnlyWithExtension.Split('.');
            if (parts.SafeCount() != 2)
                return Guid.Empty;

            var uri = Guid.Empty;
            if (!Guid.TryParse(parts[0], out uri))
                return Guid.Empty;

            return uri;

        }
    }

}
