/*
 * Gathers the text of recently used PowerPoint files, newest first.
 * GetRecentDocumentsViaRecentFiles lists *.pptx.lnk shortcuts in the user's Recent folder,
 * resolves them through ResolveShortcuts, keeps the targets that exist and sorts them by
 * RecentDocumentFileDate. Textual_RecentDocumentsText reads each file younger than maxDaysAgo with
 * ReadPowerPointFileText and keeps it only if its first 2000 characters are not too similar to a
 * file already kept. The loop reports progress through AdapterPeripheralsWcfClient and stops at
 * maxItems entries, after more than three read errors, or once timeout seconds have passed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Adapter.Sampling.Samplers.Word;
using Syrira.Infra.Auditing;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Model.TextAnalysis.Document.Analysis;

namespace Syrira.Adapter.Sampling.Samplers.Powerpoint
{
    internal class Powerpoint_RecentDocumentsSampler : ITextual_RecentDocumentsText_Sampler
    {
        internal MonitoringHelper M = MonitoringHelper.Build(LogEntity.ObjectModelSampler, LogLevel.Info);
        
        /// <summary>
        /// maxItems caps the collected entries, maxDaysAgo is an age limit in days, and timeout is
        /// in seconds of elapsed time counted from just before the loop.
        /// </summary>
        public RecentDocumentEntry[] Textual_RecentDocumentsText(int maxItems, int maxDaysAgo, double timeout)
        {
            M.I(
                "Sampler|PowerPoint|RecentPresentations: Collecting Recent PPTX Presentations [MaxItems={0}, DaysAgo={1}, Timeout={2} sec]",
                maxItems,
                maxDaysAgo,
                timeout);

            int errorCount = 0;
            var result = new List<RecentDocumentEntry>();
            // Holds the 2000-character prefixes of kept documents; each new candidate is compared
            // against all of them.
            var documentVectors = new List<string>();

            List<FileInfo> recentPptxDocuments = GetRecentDocumentsViaRecentFiles();

            // When this check holds, the call returns an empty array before the try block, so
            // neither SetProgress nor StopProgress runs.
            if (recentPptxDocuments.IsNullOrEmpty())
            {
                return new List<RecentDocumentEntry>().ToArray(); //EXIT!
            }

            Stopwatch stopWatch = Stopwatch.StartNew();
            M.I("Sampler|PowerPoint|RecentPresentations: Checking {0} Resolved Shortcuts", recentPptxDocuments.SafeCount());

            try
            {
                int progressCounter = 0;
                // Progress total is capped at maxItems, and as skipped files still advance the
                // counter, the shown count is held at that total.
                int max = Math.Min(recentPptxDocuments.Count, maxItems);

                foreach (var recentDocumentFileInfo in recentPptxDocuments)
                {
                    try
                    {
                        // Progress is set before the counter moves, so it counts files attempted,
                        // not files kept. Example: 10 files with maxItems 4 give max 4, and
                        // progress shows 1/4 to 4/4, then stays at 4/4 for later files.
                        AdapterPeripheralsWcfClient.Instance.SetProgress("Initializing Prediction Model", Math.Min(progressCounter + 1, max), max);
                        progressCounter++;

                        // The same date drives this age filter and the ordering in
                        // GetRecentDocumentsViaRecentFiles.
                        DateTime fileDate = recentDocumentFileInfo.RecentDocumentFileDate(30);
                        // Age in days, with fractions: a date 36 hours old gives 1.5, which passes
                        // a maxDaysAgo of 2 but not of 1.
                        double relativeToNow = fileDate.RelativeToNow().TotalDays;
                        // A file whose age equals maxDaysAgo exactly passes neither this test nor
                        // the later age test, so it is skipped without a log line.
                        if (recentDocumentFileInfo.Exists && relativeToNow < maxDaysAgo)
                        {
                            // The text is cut to its first 1000 lines; this cut is what the entry
                            // stores and what the length log reports.
                            string fullDocumentContent = recentDocumentFileInfo.FullName.ReadPowerPointFileText().SafeFirstXLines(1000);
                            if (fullDocumentContent.WithStringContent())
                            {
                                string name = recentDocumentFileInfo.FullName;
                                DateTime creationTime = fileDate;
                                // Only this 2000-character prefix is used for the similarity
                                // check, while the entry keeps the 1000-line text.
                                string content = fullDocumentContent.SafeFirstXLetters(2000);

                                //Only use documents that differ enough from previous ones based on their initial content
                                if (!DocumentDiffer.DocumentHavingHighEnoughSimilarity(content, documentVectors, 80d))
                                {
                                    // Only kept documents join the comparison set, so a skipped
                                    // near-duplicate never causes later files to be dropped.
                                    documentVectors.Add(content);

                                    RecentDocumentEntry entry = new RecentDocumentEntry {
                                            DocumentName = name,
                                            DocumentCreationTime = creationTime,
                                            DocumentContent = fullDocumentContent
                                        };

                                    result.Add(entry);
                                    M.I(
                                        "Sampler|PowerPoint|RecentPresentations: Collected {0}. ContentLength={1}",
                                        recentDocumentFileInfo.FullName,
                                        fullDocumentContent.SafeLength());
                                    // Checked only after an add, so duplicates, old files and
                                    // unreadable files do not count toward maxItems.
                                    if (result.Count >= maxItems)
                                    {
                                        M.I(
                                            "Sampler|PowerPoint|RecentPresentations: Reached MAX Entries LIMITED = {0}",
                                            maxItems);
                                        break;
                                    }
                                }
                                else
                                {
                                    M.I("Sampler|PowerPoint|RecentPresentations: Skipping {0} Because its Similar Enough to Previously Collected Document",
                                        recentDocumentFileInfo.FullName);
                                }
                            }
                        }
                        else if (!recentDocumentFileInfo.Exists)
                        {
                            M.I("Sampler|PowerPoint|RecentPresentations: Skipping {0}. Reason - File NOT Exists!",
                                recentDocumentFileInfo.FullName);
                        }
                        else if (relativeToNow > maxDaysAgo)
                        {
                            M.I(
                                "Sampler|PowerPoint|RecentPresentations: Skipping {0}. Reason - LastAccessTime={1:0.00} days ago > MaxDaysAgo={2}",
                                recentDocumentFileInfo.FullName,
                                relativeToNow,
                                maxDaysAgo);
                        }
                    }
                    catch (Exception exc)
                    {
                        M.W(
                            "Sampler|PowerPoint|RecentPresentations: Exception While Reading Document {0}. Details = {1}",
                            recentDocumentFileInfo.FullName,
                            exc.ToString());
                        // Counts files whose processing threw; the fourth failure (count 4 > 3)
                        // reports an adapter error and ends the loop, keeping what was collected.
                        errorCount++;

                        if (errorCount > 3)
                        {
                            AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError("PowerPoint_RecentDocumentsSampler",
                                "Failed to read over 3 items");
                            M.W(
                                "Sampler|PowerPoint|RecentPresentations: Reached MAX Error Count! Aborting Operation... ({0} Items Collected)",
                                result.SafeCount());
                            break;
                        }
                    }

                    // Checked after each file, whether it was kept, skipped or failed, so one slow
                    // file can run past the limit before the loop stops.
                    if (stopWatch.Elapsed.TotalSeconds >= timeout)
                    {
                        M.I(
                            "Sampler|PowerPoint|RecentPresentations: Reached TIMEOUT LIMITED = {0} sec! Aborting Operation... ({1} Items Collected)",
                            timeout,
                            result.SafeCount());
                        break;
                    }
                }
            }
            catch
            {
                // Catches only failures outside the per-file handler and reports them with an
                // empty message; the entries collected so far are still returned.
                AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError("PowerPoint_RecentDocumentsSampler", "");
            }
            finally
            {
                // Runs on every exit from the try block, including each break path.
                AdapterPeripheralsWcfClient.Instance.StopProgress();
            }

            return result.ToArray();
        }

        #region SUPPORT METHODS (23/5/13)

        /// <summary>
        /// Recent PPTX shortcuts are located in the user's Recent special folder.
        /// Each entry is a shortcut, and the actual file is found by resolving it.
        /// </summary>
        /// <returns>Returns the existing recent PPTX files, newest first, or null if none were found or the lookup failed (logged)</returns>
        private List<FileInfo> GetRecentDocumentsViaRecentFiles()
        {
            try
            {
                M.I("Sampler|PowerPoint|RecentPresentations: Collecting Recent PPTX Documents via RECENT SPECIAL DIRECTORY");

                DirectoryInfo recentData = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Recent));
                // Only shortcuts whose names end in .pptx.lnk are listed, so other presentation
                // formats are not collected.
                FileInfo[] recentPPTXDocuments = recentData.GetFiles("*.pptx.lnk");

                if (!recentPPTXDocuments.SafeAny())
                {
                    M.I("Sampler|PowerPoint|RecentPresentations: Found ZERO PPTX documents. Skipping Operation!");
                    return null; //EXIT!
                }

                List<string> fullpaths = ResolveShortcuts(recentPPTXDocuments);

                if (!fullpaths.SafeAny())
                {
                    M.I("Sampler|PowerPoint|RecentPresentations: Found ZERO Resolved Shortcuts out of {0} Entries!", recentPPTXDocuments.SafeCount());
                    return null; //EXIT!
                }

                // Shortcut targets that no longer exist are dropped here.
                var fileInfos = fullpaths.SafeConvertAll(f => new FileInfo(f)).Where(f => f.Exists).SafeToList();

                if (fileInfos.IsNullOrEmpty())
                {
                    M.I("Sampler|PowerPoint|RecentPresentations: Found ZERO Files that EXISTS!");
                    return null;
                }

                // Sorted newest first by RecentDocumentFileDate, so the maxItems limit keeps the
                // most recent files.
                return fileInfos.OrderByDescending(f => f.RecentDocumentFileDate(30)).ToList();
            }
            catch (Exception exc)
            {
                M.W("Sampler|PowerPoint|RecentPresentations: Exception While Collecting Recent Files. Details = {0}", exc.ToString());
                return null;
            }
        }

        /// <summary>
        /// Resolves FileInfo[] (PPTX documents shortcut)
        /// </summary>
        /// <param name="recentPPTXDocuments"></param>
        /// <returns>List of resolved file paths</returns>
        private List<string> ResolveShortcuts(FileInfo[] recentPPTXDocuments)
        {
            if (!recentPPTXDocuments.SafeAny())
                return null;

            var filenamesCollection = new List<string>();

            // Resolves shortcuts by newest creation time first; this order is replaced by the date
            // sort in GetRecentDocumentsViaRecentFiles.
            foreach (var pptxDocument in recentPPTXDocuments.OrderByDescending(f => f.CreationTime))
            {
                try
                {
                    string resolvedShortcut = ResolveShortcutHelper.ResolveShortcut(pptxDocument.FullName);
                    // The resolved path is added without an existence check; the caller filters on
                    // Exists. A shortcut that throws is logged and left out, and the rest still
                    // resolve.
                    filenamesCollection.Add(resolvedShortcut);
                }
                catch (Exception e)
                {
                    M.I("Sampler|PowerPoint|RecentPresentations: Error Resolving Shortcut. Filename={0}, Err={1}", pptxDocument.FullName, e.ToString());
                }
            }

            return filenamesCollection;
        }

        #endregion
    }
}
