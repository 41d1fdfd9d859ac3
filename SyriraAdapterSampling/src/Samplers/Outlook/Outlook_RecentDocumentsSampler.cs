using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;
using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.Auditing;
using System.Diagnostics;

namespace Syrira.Adapter.Sampling.Samplers.Outlook
{
    using Outlook = Microsoft.Office.Interop.Outlook;
    /// <summary>
    /// Collects recent sent emails grouped by recipient set, as training text for the prediction
    /// model.
    /// </summary>
    class Outlook_RecentDocumentsSampler: ITextual_RecentDocumentsText_Sampler
    {
        internal MonitoringHelper M = MonitoringHelper.Build(LogEntity.SamplerGeneric);
        
        /// <summary>
        /// Sampler private access
        /// </summary>
        internal OutlookAccessor Accessor { get; set; }
        
        /// <summary>
        /// Get Recent Documents Text
        /// </summary>
        public RecentDocumentEntry[] Textual_RecentDocumentsText(int maxItems, int maxDaysAgo, double timeout)
        {
            //
            // THIS SAMPLER GETS SENT ITEMS 
            //

            M.I("Sampler|Outlook|RecentConversations: Collecting Sent Items [MaxItems={0}, DaysAgo={1}, Timeout={2} sec]", maxItems, maxDaysAgo, timeout);

            Dictionary<String, StringBuilder> documents = new Dictionary<String,StringBuilder>();
            Dictionary<String, DateTime> lastSentOnTime = new Dictionary<string, DateTime>();
            RecentDocumentEntry[] entriesToReturn = null;

            try
            {
                // SENT MAIL FOLDER
                ComSafetyExtensions.SafeComRelease(
                    Accessor.Outlook.Session.DefaultStore.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderSentMail),
                    (sentFolder) =>
                {
                    // SENT ITEMS
                    ComSafetyExtensions.SafeComRelease(sentFolder.Items, (items) =>
                    {
                        // Init
                        int collected = 0;
                        int errors = 0;

                        // SORTED BY SEND TIME
                        items.Sort("[SentOn]", true);

                        // Start Stopwatch
                        Stopwatch sw = Stopwatch.StartNew();
                        int counter = 0;
                        // Only used as the progress total; the loop itself is bounded by
                        // collected, errors and the timeout.
                        int cap = Math.Min(items.Count, maxItems);

                        // Do
                        foreach (Object item in items)
                        {
                            try
                            {
                                // Update Progress
                                AdapterPeripheralsWcfClient.Instance.SetProgress(
                                            "Initializing Prediction Model",
                                            Math.Min(counter + 1, cap),
                                            cap);

                                counter++;

                                // Parse Item
                                ParseMailItem parsedItem = null;
                                // Non-mail items such as meeting requests give a null parsedItem
                                // and are skipped without counting; every item is released.
                                ComSafetyExtensions.SafeComRelease(item, (anyItem) =>
                                {
                                    Outlook.MailItem mailItem = anyItem as Outlook.MailItem;
                                    if (mailItem != null)
                                    {
                                        parsedItem = mailItem.ParseMailItem();
                                    }
                                });

                                // Zero Check
                                if (parsedItem != null)
                                {
                                    // Stop after N Days (before the item is added)
                                    if (parsedItem.SentOn.RelativeToNow().TotalDays > maxDaysAgo)
                                    {
                                        break;
                                    }

                                    // Get Title
                                    string title = parsedItem.Title;

                                    // Create Key if not exists
                                    if (!documents.ContainsKey(title))
                                    {
                                        documents.Add(title, new StringBuilder());
                                    }
                            
                                    // Set Last Sent on date (if not set...)
                                    if (!lastSentOnTime.ContainsKey(title))
                                    {
                                        lastSentOnTime.Add(title, parsedItem.SentOn);
                                    }

                                    // Append Body Text
                                    documents[title].AppendLine(parsedItem.Body);

                                    // Stop after N Collected
                                    collected++;
                                    // The item that reaches the limit is still added first; for
                                    // example, maxItems=50 stops right after the 50th mail.
                                    if (collected >= maxItems)
                                    {
                                        break;
                                    }

                                    // Monit
                                    if (collected % 10 == 0)
                                    {
                                        M.I("Sampler|Outlook|RecentConversations: Collected {0} Items (MaxLimit={1})", collected, maxItems);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                M.W("Sampler|Outlook|RecentConversations: Got Exception While Collecting Item! Details={0}", ex.ToString());
                                errors++;
                                // Collection stops on the fourth failed item.
                                if (errors > 3)
                                {
                                    AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError("Outlook_RecentDocumentsSampler", "Failed to read over 3 items");
                                    M.W("Sampler|Outlook|RecentConversations: Reached ERROR LIMIT. Aborting Collection...");
                                    break;
                                }
                            }

                            // Break After Ellapsed Time
                            if (sw.Elapsed.TotalSeconds >= timeout)
                            {
                                M.I("Sampler|Outlook|RecentConversations: Reached TIMEOUT LIMITED = {0} sec! Aborting Operation... ({1} Items Collected)", timeout, collected);
                                break;
                            }
                        }

                        // Convert Into Recent Entry
                        List<RecentDocumentEntry> entries = new List<RecentDocumentEntry>();
                        foreach (KeyValuePair<String, StringBuilder> documentPair in documents)
                        {
                            // Create Recent Document Record
                            string name = documentPair.Key;
                            string content = documentPair.Value.ToString();
                            DateTime createTime = lastSentOnTime[name];
                            entries.Add(new RecentDocumentEntry()
                            {
                                DocumentName = name,
                                DocumentContent = content,
                                DocumentCreationTime = createTime
                            });
                        }
                        entriesToReturn = entries.ToArray();                      
                    });
                });
            }
            catch
            {
                // A failure here returns null rather than an empty array.
                AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError("Outlook_RecentDocumentsSampler", "");
            }
            finally
            {
                // Stop Progress
                AdapterPeripheralsWcfClient.Instance.StopProgress();
            }

            return entriesToReturn;
        }
    }
}
