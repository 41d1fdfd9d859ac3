/*
 * Holds the newest statistics snapshot loaded from a local output file and answers UI queries
 * against it. Initialize hooks NetworkSyncManager's completion event to SyncDataFromOutputFile and
 * also loads once right away. Each load goes through MergeData, which takes a snapshot only when
 * its LastSync is newer, then clears the query cache and raises StatisticsUpdated. The accessors
 * read from the current snapshot and return null or 0 until one exists. Query and
 * Export_NetworkReport narrow monthly entries by adapter, month window and language through
 * FilteredEntries, while Export_UserReport narrows per-user months by window only and writes
 * semicolon-separated text.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;

using Syrira.Applications.ControlCenter3.Core.Managers.Collaboration;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Utilities;

using Syrira.Corpus.Common;

using Syrira.Infra.CommonExtensions;

using Syrira.Infra.Threading;

using Syrira.Model.ExperienceDataTypes;
using Syrira.Model.Semantix.IO;

namespace Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics
    {
    /// <summary>
    /// Process-wide singleton: the private constructor leaves Instance as the only object, so every
    /// caller shares one snapshot and one query cache.
    /// </summary>
    public class NetworkStatisticsManager
        {
        #region Const/Members/Properties
        /// <summary>
        /// Created eagerly when the type is first used; volatile makes reads of the reference see
        /// the latest value across threads.
        /// </summary>
        public static volatile NetworkStatisticsManager Instance = new NetworkStatisticsManager();

        /// <summary>
        /// Built once, on the first SyncDataFromOutputFile call that finds it empty, and reused by
        /// every later load.
        /// </summary>
        private string? OutputFullPath
            {
            get;
            set;
            }

        /// <summary>
        /// Replaced only in MergeData and never set back to null, so once a load succeeds
        /// IsDataAvailable stays true.
        /// </summary>
        private BusinessStatistixOutput_V2? Data //Local, latest snapshot of Statistix
            {
            get;
            set;
            }

        /// <summary>
        /// Maps a key built in Query to its computed response; cleared on every accepted snapshot,
        /// and concurrent so parallel queries can read and add at the same time.
        /// </summary>
        private ConcurrentDictionary<string, NetworkMetricsResponse?> LastQueriesCache
            {
            get;
            set;
            } = new ConcurrentDictionary<string, NetworkMetricsResponse?>();


        #endregion

        #region Construction/Destruction

        private NetworkStatisticsManager()
            {
            }

        #endregion

        #region Interface IViewModelApi: Properties/Methods

        /// <summary>
        /// Subscribing before the first load means a sync that completes while the first load is
        /// running still triggers a reload.
        /// </summary>
        public void Initialize()
            {
            NetworkSyncManager.Instance.OnSyncCompleted += SyncDataFromOutputFile;
            
            // Loads from the file already on disk so the accessors have data before any sync
            // finishes.
            SyncDataFromOutputFile();
            }
        #region Aggregated Monthly Entries

        public DateTime? LastSync()
            {
            if (!IsDataAvailable())
                {
                return null;
                }

            return Data!.LastSync;
            }

        #endregion

        #region Ranking
        public BusinessStatistixOutput_V2_RankData? RankingData()
            {
            if (!IsDataAvailable())
                {
                return null;
                }
            
            return Data!.RankData;
            }
        #endregion

        #region Network
        public BusinessStatistixOutput_V2_NetworkData? NetworkData()
            {
            if (!IsDataAvailable())
                {
                return null;
                }

            return Data!.Network;
            }

        /// <summary>
        /// An empty language list also yields null, so callers see the same result for "no data"
        /// and "no languages".
        /// </summary>
        public List<string>? ActiveLanguages()
            {
            if (!IsDataAvailable())
                {
                return null;
                }
            
            if (Data == null ||
                Data.AggregatedMonthlyEntries == null ||
                Data.AggregatedMonthlyEntries.ActiveLanguages.IsNullOrEmpty())
                {
                return null;
                }

            return Data.AggregatedMonthlyEntries.ActiveLanguages;
            }


        /// <summary>
        /// Null when no snapshot is loaded or the snapshot has no rank for this user.
        /// </summary>
        public int? MyPersonalRank()
            {
            if (!IsDataAvailable())
                {
                return null;
                }
            
            if (Data == null ||
                Data.RankData == null ||
                Data.RankData.MyRank == null)
                {
                return null;
                }

            return Data.RankData.MyRank.Rank;
            }

        public List<int>? ActiveApplications()
            {
            if (!IsDataAvailable())
                {
                return null;
                }
            
            if (Data == null ||
                Data.AggregatedMonthlyEntries == null ||
                Data.AggregatedMonthlyEntries.ActiveApplications.IsNullOrEmpty())
                {
                return null;
                }

            return Data.AggregatedMonthlyEntries.ActiveApplications;
            }

        /// <summary>
        /// Returns 0 rather than null when nothing is loaded, so callers cannot tell missing data
        /// from a real count of zero.
        /// </summary>
        public int ActivatedDevices()
            {
            if (!IsDataAvailable())
                {
                return 0;
                }

            if (Data == null ||
                Data.Network == null)
                {
                return 0;
                }

            return Data.Network.ActiveUsers_Count;
            }
        #endregion
        #endregion

        #region Functions
        /// <summary>
        /// adapterID 0 means every adapter and a null or empty language3Iso means every language;
        /// the month window is counted back from the first of the current month (see
        /// FilteredEntries).
        /// </summary>
        public NetworkMetricsResponse? Query(int adapterID, int timeFrameInMonthsAgo, string? language3Iso, int targetDataPoints = 14)
            {
            if (!IsDataAvailable())
                {
                return null;
                }

            if (Data == null ||
                Data.AggregatedMonthlyEntries == null ||
                Data.AggregatedMonthlyEntries.MonthlyEntries.IsNullOrEmpty())
                {
                return null;
                }

            NetworkMetricsResponse? retVal = null;
            // Adapter, time frame, language, point count and snapshot make up the cache key; null and
            // empty language give the same key, as FilteredEntries treats both as "any language". A
            // result computed from a snapshot that a sync replaced meanwhile is never served.
            string cacheKey = $"adapter{(byte)adapterID}_timeframe{timeFrameInMonthsAgo}_language{language3Iso}_points{targetDataPoints}_sync{Data.LastSync.Ticks}";
            // A stored null is never returned here, because only non-null results are ever added.
            if (LastQueriesCache.TryGetValue(cacheKey, out retVal))
                {
                return retVal;
                }


            // retVal is captured by the delegate, so the value assigned inside it is what the
            // method returns after Run.
            SafeCodeRunner.Run(delegate
                    {
                List<BusinessStatistixEntry> allEntries = Data.AggregatedMonthlyEntries.MonthlyEntries;
                Dictionary<Guid, BusinessStatistixOutput_V2_PerUserData> allusersEntries = Data.AggregatedMonthlyEntries.PerUserData;

                List<BusinessStatistixEntry> filteredEntries = FilteredEntries(allEntries, adapterID, timeFrameInMonthsAgo, language3Iso);
                // When nothing falls inside the filter the result stays null and is not cached, so
                // later identical calls filter again.
                if (filteredEntries.IsNullOrEmpty())
                    {
                    return;
                    }

                retVal = new NetworkMetricsResponse();
                retVal.Metrics = filteredEntries.ToNetworkMetrics();
                // Top users come from all per-user data narrowed only by the time frame; the
                // adapter and language filters do not apply here.
                retVal.TopUsersGraph_InSeconds = allusersEntries.GetTopUserSecondsGained(timeFrameInMonthsAgo, 15);
                // targetDataPoints is used only for this time-gained graph, yet it is part of the
                // cache key because it changes the result.
                retVal.OverallTimeGainedGraph_InSeconds = filteredEntries.ToActivityLabelValues(targetDataPoints);
                // If two threads build the same key at once the first one stored wins, while each
                // caller still gets the instance it built.
                LastQueriesCache.TryAdd(cacheKey, retVal);

                });

            return retVal;
            }


        /// <summary>
        /// Keeps the entries that match the adapter, lie in the month window and match the
        /// language, in their original order.
        /// </summary>
        private List<BusinessStatistixEntry> FilteredEntries(List<BusinessStatistixEntry> newData, int adapterID, int timeFrameInMonthsAgo, string? language3Iso)
            {
            DateTime todayDate = DateTime.Today;
            DateTime currentDate = new DateTime(todayDate.Year, todayDate.Month, 1);
            // With timeFrameInMonthsAgo 3 and today in month 6, fromDate is the first of month 3,
            // so months 3 through 6 pass, four calendar months; with 0, only the current month and
            // later pass.
            DateTime fromDate = currentDate.AddMonths(-1 * timeFrameInMonthsAgo);

            var filteredEntries = new List<BusinessStatistixEntry>();
            foreach(BusinessStatistixEntry entry in newData)
                {
                // The day is fixed at 1 so an entry compares by month alone against fromDate,
                // which is also a first of month.
                DateTime entryDate = new DateTime(entry.Year, entry.Month, 1);

                if (adapterID != 0 && entry.AdapterID != adapterID)
                    {
                    //Skip any non specified adapter
                    continue;
                    }

                if (entryDate < fromDate)
                    {
                    continue;
                    }

                if(!language3Iso.IsNullOrEmpty() && entry.Language3Iso != language3Iso)
                    {
                    //Skip any non specified language
                    continue;
                    }

                filteredEntries.Add(entry);
                }

            return filteredEntries;
            }

            /// <summary>
            /// Returns, for each user, only the monthly statistics on or after fromDate, using the
            /// same window as FilteredEntries.
            /// </summary>
            private Dictionary<Guid, Dictionary<DateTime, BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics>> UsersFilteredEntries(Dictionary<Guid, BusinessStatistixOutput_V2_PerUserData> usersEntries, int timeFrameInMonthsAgo)
            {
            var filteredUsersEntries = new Dictionary<Guid, Dictionary<DateTime, BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics>>();
            if (usersEntries.IsNullOrEmpty())
                {
                return filteredUsersEntries;
                }

            DateTime todayDate = DateTime.Today;
            DateTime currentDate = new DateTime(todayDate.Year, todayDate.Month, 1);
            DateTime fromDate = currentDate.AddMonths(-1 * timeFrameInMonthsAgo);
            
            foreach(KeyValuePair<Guid, BusinessStatistixOutput_V2_PerUserData> rawEntry in usersEntries)
                {
                Guid userID = rawEntry.Key;
                var filteredMonthlyStatistics = new Dictionary<DateTime, BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics>();
                foreach (KeyValuePair<DateTime, BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics> deetsEntry in rawEntry.Value.MonthlyStatistics)
                    {
                    DateTime entryDate = deetsEntry.Key;
                    // Keys are compared as full DateTime values, so any day within the fromDate
                    // month or later passes.
                    if (entryDate < fromDate)
                        {
                        continue;
                        }

                    BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics userDetails = deetsEntry.Value;
                    // Keys come from a source dictionary, so they are unique and Add cannot hit a
                    // duplicate.
                    filteredMonthlyStatistics.Add(entryDate, userDetails);
                    }

                // Users with no months left in the window are left out entirely rather than kept
                // with an empty map.
                if(filteredMonthlyStatistics.SafeAny())
                    {
                    filteredUsersEntries.Add(userID, filteredMonthlyStatistics);
                    }

                }

            return filteredUsersEntries;
            }


        #region Report
        /// <summary>
        /// Returns null when no snapshot or no per-user data is loaded, but an empty string when no
        /// user has a month in the window, since the header is written only when rows follow.
        /// </summary>
        public string? Export_UserReport(int timeFrameInMonthsAgo)
            {
            if (!IsDataAvailable())
                {
                return null;
                }

            if (Data == null ||
                Data.AggregatedMonthlyEntries == null ||
                Data.AggregatedMonthlyEntries.PerUserData.IsNullOrEmpty())
                {
                return null;
                }

            StringBuilder? report = new StringBuilder();
            SafeCodeRunner.Run(delegate
                {
                Dictionary<Guid, BusinessStatistixOutput_V2_PerUserData> allusersEntries = Data.AggregatedMonthlyEntries.PerUserData;

                Dictionary<Guid, Dictionary<DateTime, BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics>> filteredEntries = UsersFilteredEntries(allusersEntries, timeFrameInMonthsAgo);
                if (filteredEntries.IsNullOrEmpty())
                    {
                    return;
                    }

                // Metadata is taken from the unfiltered per-user data, so every user kept by the
                // filter is looked up against the full set.
                Dictionary<Guid, V2_PerUserData_Metadata> usersMetadata = Data.AggregatedMonthlyEntries.PerUserData.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Metadata);
                _ = report!.AppendLine("UserGuid; InstalledVersion; CompletedPredictiveTypingTutorial; CompletedAnywhereTutorial; FirstTimeInstallationDate; LastTimeUpgradeDate; IsSyriraEnabled; IsAnywhereEnabled; IsSoundAssistanceEnabled; Date; KeystrokesManuallyTyped; KeystrokesPredicted; SpellingCorrections; Minutes Gained; Working Minutes; TypingEfficiency; WordsPerMinute");
                foreach (KeyValuePair<Guid, Dictionary<DateTime, BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics>> userDetails in filteredEntries)
                    {
                    Guid userID = userDetails.Key;

                    V2_PerUserData_Metadata? metadata = usersMetadata.SafeGetValue(userID);
                    if(metadata == null)
                        {
                        // Users without metadata still get rows; their metadata columns print the
                        // defaults of a new instance.
                        metadata = new V2_PerUserData_Metadata();
                        }

                    // Each user's months are written in ascending date order, one line per month.
                    foreach (KeyValuePair<DateTime, BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics> monthlyDetails in userDetails.Value.OrderBy(kvp => kvp.Key))
                        {
                        DateTime entryDate = monthlyDetails.Key;
                        BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics details = monthlyDetails.Value;

                        // The day is dropped so the row shows only year and month; in a .NET
                        // custom format the '/' becomes the current culture's date separator.
                        var validEntryDate = new DateTime(entryDate.Year, entryDate.Month, 1);


                        int keystrokesManuallyTyped = details.KeystrokesManuallyTyped;
                        int keystrokesPredicted = details.KeystrokesPredicted;
                        int spellingCorrections = details.SpellingCorrections;

                        // Despite the names, these hold minutes: for example 150 seconds become
                        // 2.5.
                        double mSecondsGained = details.SecondsGained / 60d;
                        double mWorkingSeconds = details.TotalWorkingSeconds / 60d;
                        double typingEfficiency = details.KeystrokesPredicted.TypingEfficiency(details.KeystrokesManuallyTyped);
                        double wpm = details.WordsCreated.WordPerMinute(details.TotalWorkingSeconds);
                        // The values follow the header's column order; some separators have no
                        // space after them, so the spacing between columns varies.
                        string lineEntry = StringExtentions.SafeFormat("{0}; {1}; {2}; {3};{4};{5};{6};{7};{8};{9}; {10}; {11}; {12}; {13}; {14}; {15}; {16}",
                                                userID, 
                                                metadata.InstalledVersion,
                                                metadata.CompletedPredictiveTypingTutorial,
                                                metadata.CompletedAnywhereTutorial,
                                                metadata.FirstTimeInstallationDate,
                                                metadata.LastTimeUpgradeDate,
                                                metadata.IsSyriraEnabled,
                                                metadata.IsAnywhereEnabled,
                                                metadata.IsSoundAssistanceEnabled,
                                                validEntryDate.ToString("yyyy/MM"),
                                                keystrokesManuallyTyped, 
                                                keystrokesPredicted, 
                                                spellingCorrections, 
                                                mSecondsGained, 
                                                mWorkingSeconds,
                                                typingEfficiency,
                                                wpm);
                        _ = report!.AppendLine(lineEntry);
                        }
                    }
                });

            return report.ToString();
            }
        #endregion

        #region Network Report
        /// <summary>
        /// Uses the same filter rules and null-versus-empty result as the user report, with one
        /// line per filtered monthly entry.
        /// </summary>
        public string? Export_NetworkReport(int adapterID, int timeFrameInMonthsAgo, string? language3Iso)
            {
            if (!IsDataAvailable())
                {
                return null;
                }

            if (Data == null ||
                Data.AggregatedMonthlyEntries == null ||
                Data.AggregatedMonthlyEntries.MonthlyEntries.IsNullOrEmpty())
                {
                return null;
                }

            StringBuilder? report = new StringBuilder();
            SafeCodeRunner.Run(delegate
                {
                List<BusinessStatistixEntry> allEntries = Data.AggregatedMonthlyEntries.MonthlyEntries;
                List<BusinessStatistixEntry> filteredEntries = FilteredEntries(allEntries, adapterID, timeFrameInMonthsAgo, language3Iso);
                if (filteredEntries.IsNullOrEmpty())
                    {
                    return;
                    }

                _ = report!.AppendLine("Date; ApplicationName; InputDeviceLanguage; KeystrokesManuallyTyped; KeystrokesPredicted; SpellingCorrections; Minutes Gained; Working Minutes; TypingEfficiency; WordsPerMinute");
                // Rows follow the order of MonthlyEntries in the snapshot and are not sorted here.
                foreach(BusinessStatistixEntry filteredEntry in filteredEntries)
                    {
                    DateTime entryDate = new DateTime(filteredEntry.Year, filteredEntry.Month, 1);
                    // The enum cast prints the adapter's name; an ID with no named member prints
                    // as its number.
                    AdapterName adapterName = (AdapterName)filteredEntry.AdapterID;
                    string language = filteredEntry.Language3Iso.ConvertToFullNamedLanguage();

                    int keystrokesManuallyTyped = filteredEntry.KeystrokesManuallyTyped;
                    int keystrokesPredicted = filteredEntry.KeystrokesPredicted;
                    int spellingCorrections = filteredEntry.SpellingCorrections;

                    double mSecondsGained = filteredEntry.SecondsGained / 60d;
                    double mWorkingSeconds = filteredEntry.TotalWorkingSeconds / 60d;
                    double typingEfficiency = filteredEntry.KeystrokesPredicted.TypingEfficiency(filteredEntry.KeystrokesManuallyTyped);
                    double wpm = filteredEntry.WordsCreated.WordPerMinute(filteredEntry.TotalWorkingSeconds);

                    string lineEntry = StringExtentions.SafeFormat("{0}; {1}; {2}; {3}; {4}; {5}; {6}; {7}; {8}; {9}",
                                                entryDate.ToString("yyyy/MM"),
                                                adapterName,
                                                language,
                                                keystrokesManuallyTyped,
                                                keystrokesPredicted,
                                                spellingCorrections,
                                                mSecondsGained,
                                                mWorkingSeconds,
                                                typingEfficiency,
                                                wpm);
                    _ = report!.AppendLine(lineEntry);
                    }
                });

            return report.ToString();
            }
        #endregion

        #endregion


        #region Internal events




        #endregion

        /// <summary>
        /// True once any snapshot has been merged; every public accessor checks it first.
        /// </summary>
        public bool IsDataAvailable()
            {
            return Data != null;
            }

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check even when nobody
        /// has subscribed.
        /// </summary>
        public event Action StatisticsUpdated = delegate { };

        #region Sync/Data managment
        /// <summary>
        /// Runs both from Initialize and on each completed network sync; it reads the file only and
        /// leaves the existing snapshot in place if nothing is loaded.
        /// </summary>
        public void SyncDataFromOutputFile()
            {
            if(OutputFullPath.IsNullOrEmpty())
                {
                OutputFullPath = BuildFullnameFromSemantixFolder();
                }

            // Without a user GUID no load is attempted, so the current snapshot stays as it is.
            Guid userGuid = ConfigManager.Instance.User.UserGuid;
            if(userGuid.IsGuidNullOrEmpty())
                {
                return;
                }

            BusinessStatistixOutput_V2? loadedV2 = null;
            SafeCodeRunner.Run(delegate
                {
                loadedV2 = BusinessStatistixOutput_V2.Load(userGuid, OutputFullPath);
                });

            // A failed or empty load leaves Data as it was, so a missing file does not wipe
            // earlier statistics.
            if(loadedV2 != null)
                {
                MergeData(loadedV2);
                }
            } //SyncDataFromOutputFile()

        /// <summary>
        /// Only strictly newer snapshots win: an equal or older LastSync is ignored, so reloading
        /// the same file neither clears the cache nor raises StatisticsUpdated.
        /// </summary>
        private void MergeData(BusinessStatistixOutput_V2? newDataV2)
            {
            if(newDataV2 == null)
                {
                return;
                }

            if(Data == null ||
                newDataV2.LastSync > Data.LastSync)
                {
                //Update local with new...
                Data = newDataV2;
                // Old entries could never be hit again, because their keys carry the previous
                // LastSync ticks; clearing frees them, and it runs before the event so handlers
                // that query start from the new snapshot.
                LastQueriesCache.Clear();
                StatisticsUpdated(); //notify everyone
                }

            } //MergeData()


        /// <summary>
        /// Joins the local statistics output folder and file name into the path that
        /// SyncDataFromOutputFile loads from.
        /// </summary>
        private static string? BuildFullnameFromSemantixFolder()
            {
            string folder = CollaborationDirectoryServices.Instance.Local_Statistix_OutputDirectory();
            string filename = CollaborationFilenameServices.Instance.StatistixOutput_FilenameWithExtension();

            return folder.AppendPath(filename);
            }
        #endregion
        #region Graphs
        /// <summary>
        /// Builds a running total over the time-gained graph from Query and returns an empty list
        /// when no data is available.
        /// </summary>
        public List<LabelValueEntry> BuildAggregatedMonthlyStatisticsGraph(int targetDataPoints = 8)
            {
            var retVal = new List<LabelValueEntry>();

            SafeCodeRunner.Run(delegate
                {
                // Adapter 0 and a null language take every entry, and 2500 months back is over two
                // centuries, so in practice the whole history is included; the call shares Query's
                // cache.
                NetworkMetricsResponse? response = Query(0, 2500, null, targetDataPoints);
                if(response == null)
                    {
                    return;
                    }
                
                if(response.OverallTimeGainedGraph_InSeconds.IsNullOrEmpty())
                    {
                    return;
                    }

                // Both totals run across the points in order: values 10, 20 and 5 become 10, 30
                // and 35.
                double savedMinutes = 0;
                int numOfManuallyTypedWords = 0;
                foreach (LabelValueEntry entry in response.OverallTimeGainedGraph_InSeconds)
                    {
                    savedMinutes += entry.Value;
                    numOfManuallyTypedWords += entry.OriginatingEntriesCount;

                    // A new entry is built for each point so the cached Query response is not
                    // modified by the running sums.
                    var item = new LabelValueEntry()
                        {
                        Value = savedMinutes,
                        Date = entry.Date,
                        Label = entry.Label,
                        OriginatingEntriesCount = numOfManuallyTypedWords
                        };
                    retVal.Add(item);
                    }
                
                
                });

            return retVal;
            }

        #endregion

        #region Structures

        #endregion

        #region Internals

        #region Methods
        #endregion Methods
        #endregion
        }
    }
