using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;
using Syrira.Infra.Auditing;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Model.TextAnalysis.Document.Analysis;

namespace Syrira.Adapter.Sampling.Samplers.Word
{
    internal class Word_RecentDocumentsSampler : ITextual_RecentDocumentsText_Sampler
    {
        internal WordAccessor Accessor { get; set; }

        /// <summary>
        /// Collects at most maxItems documents dated less than maxDaysAgo days back, stopping after
        /// timeout seconds or on the fourth read failure. Whatever was collected before a stop is
        /// still returned, and no recent files yields an empty array rather than null.
        /// </summary>
        public RecentDocumentEntry[] Textual_RecentDocumentsText(int maxItems, int maxDaysAgo, double timeout)
        {
            M.I("Sampler|Word|RecentDocuments: Collecting Recent DOCX Documents [MaxItems={0}, DaysAgo={1}, Timeout={2} sec]", maxItems, maxDaysAgo, timeout);

            int errorsCount = 0;
            var collectedDocuments = new List<RecentDocumentEntry>();
            var alreadyCollectedContent = new List<string>();

            var recentFiles = EvaluateRecentFiles();
            if (recentFiles.IsNullOrEmpty())
            {
                return new List<RecentDocumentEntry>().ToArray();
            }

            var sw = Stopwatch.StartNew();

            M.I("Sampler|Word|RecentDocuments: Checking {0} Resolved Shortcuts", recentFiles.SafeCount());

            try
            {
                int progressCounter = 0;
                // The bar's maximum is the smaller of the file count and the item limit, e.g. 12
                // files with maxItems 5 gives 5.
                var maxProgressValue = Math.Min(recentFiles.Count, maxItems);
                foreach (var file in recentFiles)
                {
                    try
                    {
                        // Progress is reported before the file is examined, as a 1-based position,
                        // and counts skipped files too, so it is held at the bar's maximum.
                        AdapterPeripheralsWcfClient.Instance.SetProgress("Initializing Prediction Model", Math.Min(progressCounter + 1, maxProgressValue), maxProgressValue);
                        progressCounter++;

                        var dateOfDoc = file.RecentDocumentFileDate(30);
                        var daysFromDateOfDoc = dateOfDoc.RelativeToNow().TotalDays;

                        // The age test is strict, so a file must be under maxDaysAgo days old to
                        // be read.
                        if (file.Exists && daysFromDateOfDoc < maxDaysAgo)
                        {
                            // Only the first 1000 lines are kept, which bounds both memory and the
                            // stored content.
                            var docContent = WordTextReader.ReadWordFileText(file.FullName).SafeFirstXLines(1000);
                            if (docContent.WithStringContent())
                            {
                                var currentDocName = file.FullName;
                                var currentDocCreationTime = dateOfDoc;
                                // Only the first 2000 letters take part in the similarity test,
                                // while the full text up to 1000 lines is stored. Two documents
                                // with matching openings can therefore be treated as duplicates
                                // even if they differ later.
                                var currentDocContent = docContent.SafeFirstXLetters(2000);
                                var isTooSimilarToPreviousDocs = DocumentDiffer.DocumentHavingHighEnoughSimilarity(currentDocContent, alreadyCollectedContent, 80.0);
                                if (!isTooSimilarToPreviousDocs)
                                {
                                    // Only kept documents join the comparison list, so a skipped
                                    // near-duplicate never causes later files to be skipped.
                                    alreadyCollectedContent.Add(currentDocContent);
                                    collectedDocuments.Add(new RecentDocumentEntry
                                    {
                                        DocumentName = currentDocName,
                                        DocumentCreationTime = currentDocCreationTime,
                                        DocumentContent = docContent
                                    });

                                    M.I("Sampler|Word|RecentDocuments: Collected {0}. ContentLength={1}", file.FullName, docContent.SafeLength());
                                    // The limit is checked right after adding, so exactly maxItems
                                    // entries are returned when enough qualify.
                                    if (collectedDocuments.Count >= maxItems)
                                    {
                                        M.I("Sampler|Word|RecentDocuments: Reached MAX Entries LIMITED = {0}", maxItems);
                                        break;
                                    }
                                }
                                else
                                {
                                    M.I("Sampler|Word|RecentDocuments: Skipping {0} Because its Similar Enough to Previously Collected Document", file.FullName);
                                }
                            }
                        }
                        else if (!file.Exists)
                        {
                            M.I("Sampler|Word|RecentDocuments: Skipping {0}. Reason - File NOT Exists!", file.FullName);
                        }
                        else if (daysFromDateOfDoc > maxDaysAgo)
                        {
                            M.I("Sampler|Word|RecentDocuments: Skipping {0}. Reason - LastAccessTime={1:0.00} days ago > MaxDaysAgo={2}", file.FullName, daysFromDateOfDoc, maxDaysAgo);
                        }
                    }
                    catch (Exception ex)
                    {
                        M.W("Sampler|Word|RecentDocuments: Exception While Reading Document {0}. Details = {1}", file.FullName, ex.ToString());
                        // Failures are counted across all files. The fourth one aborts the loop,
                        // and the documents collected so far are kept.
                        errorsCount++;
                        if (errorsCount > 3)
                        {
                            AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError("Word_RecentDocumentsSampler", "Failed to read over 3 items");
                            M.W("Sampler|Word|RecentDocuments: Reached MAX Error Count! Aborting Operation... ({0} Items Collected)", collectedDocuments.SafeCount());
                            break;
                        }
                    }

                    // The timeout is checked only between files, so one slow read can overrun it.
                    // A timeout of zero processes at most one file.
                    if (sw.Elapsed.TotalSeconds >= timeout)
                    {
                        M.I("Sampler|Word|RecentDocuments: Reached TIMEOUT LIMITED = {0} sec! Aborting Operation... ({1} Items Collected)", timeout, collectedDocuments.SafeCount());
                        break;
                    }
                }
            }
            catch
            {
                // An unexpected failure outside a single file is reported, and the partial result
                // is still returned below.
                AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError("Word_RecentDocumentsSampler", "");
            }
            finally
            {
                // The progress display is stopped on every exit path, including the breaks above.
                AdapterPeripheralsWcfClient.Instance.StopProgress();
            }

            return collectedDocuments.ToArray();
        }

        /// <summary>
        /// Merges Word's own recent list with the shell Recent folder and keeps only paths that
        /// exist. Returns null when nothing is found or anything throws.
        /// </summary>
        private List<FileInfo> EvaluateRecentFiles()
        {
            try
            {
                List<string> collectedFiles = new List<string>();
                var filesFromFileAccessor = GetRecentDocumentViaWordAccessor();
                if (filesFromFileAccessor.SafeAny())
                {
                    collectedFiles.AddRange(filesFromFileAccessor);
                }

                // A Recent folder that can't be read leaves Word's own list in place.
                List<string> filesFromDirectoryAccessor = null;
                try
                {
                    filesFromDirectoryAccessor = GetRecentDocumentsViaRecentFiles();
                }
                catch
                {
                }
                if (filesFromDirectoryAccessor.SafeAny())
                {
                    collectedFiles.AddRange(filesFromDirectoryAccessor);
                }

                if (collectedFiles.IsNullOrEmpty())
                {
                    return null;
                }

                // Distinct removes a path reported by both sources, so the same file is not read
                // twice.
                var existingFileInfos = collectedFiles
                    .Distinct()
                    .SafeConvertAll(f => new FileInfo(f))
                    .Where(f => f.Exists)
                    .SafeToList();

                if (existingFileInfos.IsNullOrEmpty())
                {
                    M.I("Sampler|Word|RecentPresentations: Found ZERO Files that EXISTS!");
                    return null;
                }

                // The list is sorted newest first by the same date the age filter uses, so the
                // item limit keeps the most recent documents.
                return existingFileInfos.OrderByDescending(f => f.RecentDocumentFileDate(30)).ToList();
            }
            catch
            {
                return null;
            }
        }

        private List<string> GetRecentDocumentViaWordAccessor()
        {
            M.I("Sampler|Word|RecentDocuments: Collecting Recent DOCX Documents via WORD APPLICATION RECENT FILE ENTRIES");
            var files = new List<string>();
            Accessor.Word.RecentFiles.SafeComRelease(recent =>
            {
                foreach (Microsoft.Office.Interop.Word.RecentFile rfile in recent)
                {
                    rfile.SafeComRelease(recentFile =>
                    {
                        var completePath = Path.Combine(recentFile.Path, recentFile.Name);
                        // Lowercasing makes the extension test case-insensitive, and plain .doc
                        // entries never match.
                        if (completePath.ToLower().Contains(".docx"))
                        {
                            files.Add(completePath);
                        }
                    });
                }
            });
            return files;
        }

        private List<string> GetRecentDocumentsViaRecentFiles()
        {
            M.I("Sampler|Word|RecentDocuments: Collecting Recent DOCX Documents via RECENT SPECIAL DIRECTORY");
            var recentFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Recent));
            // Only shortcuts named after .docx files are considered.
            var shortcuts = recentFolder.GetFiles("*.docx.lnk");
            if (!shortcuts.SafeAny())
            {
                M.I("Sampler|Word|RecentDocuments: Found ZERO docx documents. Skipping Operation!");
                // Returns null instead of an empty list; the caller tolerates it through SafeAny.
                return null;
            }

            var resolvedShortcuts = ResolveShortcuts(shortcuts);
            if (!resolvedShortcuts.SafeAny())
            {
                M.I("Sampler|Word|RecentDocuments: Found ZERO Resolved Shortcuts out of {0} Entries!", shortcuts.SafeCount());
                return null;
            }

            return resolvedShortcuts;
        }

        private List<string> ResolveShortcuts(FileInfo[] recentDocxDocuments)
        {
            if (!recentDocxDocuments.SafeAny())
            {
                return null;
            }

            List<string> resolvedShortcuts = new List<string>();
            // Shortcuts are taken newest first, though the caller re-sorts the merged list anyway.
            foreach (var shortcut in recentDocxDocuments.OrderByDescending(f => f.CreationTime))
            {
                try
                {
                    var target = ResolveShortcutHelper.ResolveShortcut(shortcut.FullName);
                    resolvedShortcuts.Add(target);
                }
                catch (Exception ex)
                {
                    // A shortcut that fails to resolve is only logged, and the remaining shortcuts
                    // are still processed.
                    M.I("Sampler|Word|RecentDocuments: Error Resolving Shortcut. Filename={0}, Err={1}", shortcut.FullName, ex.ToString());
                }
            }

            return resolvedShortcuts;
        }

        internal MonitoringHelper M = MonitoringHelper.Build(LogEntity.SAMPLER_WORD, LogLevel.DEBUG);
    }
}
