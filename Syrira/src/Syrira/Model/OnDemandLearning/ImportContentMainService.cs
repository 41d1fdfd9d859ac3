using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Syrira.Corpus.Common;
using Syrira.Corpus.Common.UserCategories;
using Syrira.Infra.CommonExtensions;
using Syrira.Model.TextAnalysis.Token.Analysis;

namespace Syrira.Model.OnDemandLearning
{
    /// <summary>
    /// Turns dropped files and folders into a custom category: a scan collects the words of the
    /// files that the import settings admit, and an import counts them per language and writes the
    /// category file. Both run on a pool thread and answer through their callbacks.
    /// </summary>
    public class ImportContentMainService
    {
        public static volatile ImportContentMainService Instance = new ImportContentMainService();

        private ImportContentMainService()
        {
        }

        #region Scan

        /// <summary>
        /// Reports the state after each file whose words are kept and the final state at the end; the
        /// final state is null when the scan failed. Files whose language the detector cannot name
        /// are left out.
        /// </summary>
        public void AsyncScanItems(List<string> filesOrFolders, ImportConfiguration configuration, Func<List<string>, string> languageDetector, Action<ImportState> progressHandler, Action<ImportState> resultHandler)
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                ImportState state;
                try
                {
                    state = new ImportState();
                    foreach (var file in ListFilesToImport(filesOrFolders, configuration))
                    {
                        var words = ReadWords(file.FullName);
                        if (words.IsNullOrEmpty() || languageDetector(words.Distinct().SafeToList()).IsNullOrEmpty())
                        {
                            continue;
                        }
                        state.UniqueExploredFiles.Add(file.FullName);
                        state.UniqueWordsSet.UnionWith(words);
                        progressHandler(state);
                    }
                }
                catch (Exception)
                {
                    state = null;
                }
                resultHandler(state);
            });
        }

        /// <summary>
        /// The files named or found under the named folders whose extension is enabled, used within
        /// the time frame when one applies, and with only the newest of equally named files when
        /// duplicates are skipped.
        /// </summary>
        private List<FileInfo> ListFilesToImport(List<string> filesOrFolders, ImportConfiguration configuration)
        {
            var searchOption = configuration.IncludeSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            var candidates = new List<FileInfo>();
            foreach (var item in filesOrFolders)
            {
                if (Directory.Exists(item))
                {
                    candidates.AddRange(new DirectoryInfo(item).EnumerateFiles("*", searchOption));
                }
                else if (File.Exists(item))
                {
                    candidates.Add(new FileInfo(item));
                }
            }

            var oldest = DateTime.Now.AddDays(-configuration.TimeFrameInDaysAgo);
            var takenNames = new HashSet<string>();
            var result = new List<FileInfo>();
            foreach (var file in candidates.OrderByDescending(f => f.LastWriteTime))
            {
                if (!IsExtensionEnabled(file, configuration.EnabledExtensions))
                {
                    continue;
                }
                if (configuration.ShouldConsiderTimeFrame && file.LastWriteTime < oldest)
                {
                    continue;
                }
                if (configuration.SkipDuplicationOrOlderVersionsOfTheSameFile)
                {
                    if (takenNames.Contains(file.Name.Trim()))
                    {
                        continue;
                    }
                    takenNames.AddFileName(file);
                }
                result.Add(file);
            }
            return result;
        }

        /// <summary>
        /// Extensions are compared without the dot and case, so "txt", ".TXT" and "*.txt" all name
        /// the same type; with no list at all every file is admitted.
        /// </summary>
        private static bool IsExtensionEnabled(FileInfo file, Dictionary<string, bool> enabledExtensions)
        {
            if (enabledExtensions == null)
            {
                return true;
            }
            var extension = file.Extension.TrimStart('.');
            return enabledExtensions.Any(e => e.Value && e.Key.TrimStart('*', '.').IgnoreCaseEquals(extension));
        }

        /// <summary>
        /// The text of a file: the paragraphs of a Word document (.docx), one per line, or the whole
        /// content of any other file read as text.
        /// </summary>
        internal static string ReadText(string path)
        {
            if (!Path.GetExtension(path).IgnoreCaseEquals(".docx"))
            {
                return File.ReadAllText(path);
            }
            using (var document = WordprocessingDocument.Open(path, false))
            {
                return string.Join("\n", document.MainDocumentPart.Document.Body.Descendants<Paragraph>().Select(p => p.InnerText));
            }
        }

        /// <summary>
        /// The words of a file in reading order, without the punctuation around them; a token
        /// counts as a word when it holds a letter and only letters, digits, apostrophes and
        /// hyphens.
        /// </summary>
        private static List<string> ReadWords(string path)
        {
            var words = new List<string>();
            foreach (var token in ReadText(path).Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                var word = TokenAnalyzer.KernelizeToken(token);
                if (!word.IsNullOrEmpty() && word.Any(char.IsLetter) && word.All(c => char.IsLetterOrDigit(c) || c == '\'' || c == '-'))
                {
                    words.Add(word);
                }
            }
            return words;
        }

        #endregion

        #region Import

        /// <summary>
        /// Counts the words of the scanned files per language (each file's language from the
        /// detector), writes them as a custom category made by the user and hands over its path;
        /// the path is null when nothing was counted or the category could not be written.
        /// Progress gives the files done and the file count.
        /// </summary>
        public void AsyncImportAsCategory(ImportState state, Guid userGuid, string categoryName, CustomCategoryType type, Func<List<string>, string> languageDetector, Action<int, int> progressHandler, Action<string> resultHandler)
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                string path = null;
                try
                {
                    path = ImportAsCategory(state, userGuid, categoryName, type, languageDetector, progressHandler);
                }
                catch (Exception)
                {
                }
                resultHandler(path);
            });
        }

        private string ImportAsCategory(ImportState state, Guid userGuid, string categoryName, CustomCategoryType type, Func<List<string>, string> languageDetector, Action<int, int> progressHandler)
        {
            if (state == null || state.UniqueExploredFiles.IsNullOrEmpty())
            {
                return null;
            }

            var counts = new Dictionary<string, Dictionary<string, uint>>();
            var files = state.UniqueExploredFiles;
            for (int i = 0; i < files.Count; i++)
            {
                var words = ReadWords(files[i]);
                var language = words.IsNullOrEmpty() ? null : languageDetector(words.Distinct().SafeToList());
                if (!language.IsNullOrEmpty())
                {
                    if (!counts.ContainsKey(language))
                    {
                        counts[language] = new Dictionary<string, uint>();
                    }
                    var languageCounts = counts[language];
                    foreach (var word in words)
                    {
                        languageCounts.TryGetValue(word, out uint count);
                        languageCounts[word] = count + 1;
                    }
                }
                progressHandler(i + 1, files.Count);
            }

            var category = new CustomCategory
                {
                    CustomCategoryName = categoryName,
                    CustomCategoryType = type,
                    CreatingUserGuid = userGuid,
                    CreatedDateTime = DateTime.Now
                };
            category.SavePerLanguageEntries(counts.ToDictionary(l => l.Key, l => new CustomCategoryLanguageEntry
                {
                    Words = l.Value.OrderByDescending(w => w.Value).Select(w => new W { C = w.Key, F = w.Value }).ToList()
                }));
            if (category.IsEmptyCategory())
            {
                return null;
            }
            return category.SaveToDisk();
        }

        #endregion
    }
}
