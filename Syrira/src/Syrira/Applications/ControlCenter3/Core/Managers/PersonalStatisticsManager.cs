/*
 * Keeps a local copy of per-day typing statistics pulled from the peripherals service and turns it
 * into dashboard totals, filtered metric graphs and a tab-separated export. Start polls once on
 * the calling thread, then a background loop polls again after each sampling interval or whenever
 * OnDemandSync signals the shared event. Each poll that brings changed entries replaces Entries,
 * drops the query cache, rebuilds Dashboard and raises StatisticsUpdated. Query and Export both
 * filter the entries and fold them into one record per day through GetDataPointsToRepresent. Query
 * memoizes its result per adapter, time frame and language until the next change.
 */
using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Adapter.CentralWcfConnector.CentralPeripheralsWcfRef;
using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonExtensions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Managers
{
    public class PersonalStatisticsManager
    {
        #region Singleton
        /// <summary>
        /// Single shared instance, created eagerly; the private constructor keeps other code from
        /// making more.
        /// </summary>
        public static volatile PersonalStatisticsManager Instance = new PersonalStatisticsManager();

        private PersonalStatisticsManager() { }
        #endregion
        #region Properties

        /// <summary>
        /// Latest entries from the service. This is null until the first successful poll, and Query
        /// and Export read null or empty as having no data.
        /// </summary>
        private List<PeripheralsStatisticsEntry> Entries { get; set; }
        /// <summary>
        /// Every language seen in any poll. Languages are only added here, never removed, and the
        /// set also serves as its own lock object.
        /// </summary>
        private HashSet<string> ActiveLanguages { get; set; } = new HashSet<string>();
        public DashboardStatistics Dashboard { get; set; } = DashboardStatistics.Empty;

        /// <summary>
        /// Computed Query results keyed by adapter, time frame and language. When the entries
        /// change, this is swapped for a fresh dictionary rather than cleared.
        /// </summary>
        private ConcurrentDictionary<string, PersonalMetricsResponse> LastQueriesCache { get; set; } = new ConcurrentDictionary<string, PersonalMetricsResponse>();

        private Thread mBackgroundThread { get; set; }
        /// <summary>
        /// Starts signaled, so the background loop's first wait returns at once. A Set from
        /// OnDemandSync or Shutdown ends the current wait early, and a Set made while a poll is
        /// running makes the next wait return immediately.
        /// </summary>
        private AutoResetEvent mAutoResetEvent { get; set; } = new AutoResetEvent(true);
        private bool ShouldRun { get; set; } = true;

        private string TopLinkedCategories { get; set; }
        #endregion

        #region Events
        public event Action StatisticsUpdated = delegate { };
        public event Action<string> NewTopLinkedCategories = delegate { };

        #endregion
        #region Methods
        /// <summary>
        /// The first poll runs outside SafeCodeRunner, so an exception from the service reaches the
        /// caller before the thread is started.
        /// </summary>
        public void Start()
        {
            // Do an initial query, so we have the data onHand
            InitialRequestForStatistics();
            // Start a thread, which will occasionaly sync the stats
            mBackgroundThread = new Thread(() =>
            {
                // Because the event starts signaled, the loop polls twice in quick succession
                // after the initial poll before its first full-interval wait.
                while (ShouldRun) // The stats are sampled once in a while
                {
                    SafeCodeRunner.Run(() =>
                    {
                        InitialRequestForStatistics();
                    });
                    // The interval is read again on every pass, so a change to
                    // StatisticsSamplingInterval_InMinutes applies from the next wait.
                    mAutoResetEvent.WaitOne(TimeSpan.FromMinutes(UIParametersManager.Instance.StatisticsSamplingInterval_InMinutes));
                }
            });

            mBackgroundThread.Start();
        }
        /// <summary>
        /// Asks the service to refresh, then fetches the statistics. Entries are rebuilt only on
        /// the very first load or when the service reports Changes, so an unchanged poll keeps the
        /// current cache and dashboard.
        /// </summary>
        private void InitialRequestForStatistics()
        {
            AdapterPeripheralsWcfClient.Instance.Services_RequestOnDemandStatisticsUpdate(); // Request statistics update before updating
            var result = AdapterPeripheralsWcfClient.Instance.Data_GetStatistics();
            if (result != null)
            {
                if (Entries == null || result.Changes == true) UpdateEntries(result.Entries);
            }

            var result2 = AdapterPeripheralsWcfClient.Instance.Data_TopLinkedCategories();
            // NewTopLinkedCategories fires only for a non-null value that differs from the stored
            // one, so listeners are not called for repeats. A null reply keeps the previous value.
            if (result2 != null && result2 != TopLinkedCategories) // If there is some discrepency between the NPs linked categories.
            {
                TopLinkedCategories = result2;
                NewTopLinkedCategories(result2);
            }
        }
        /// <summary>
        /// ShouldRun is cleared before Set, so a loop woken from its wait exits at its next check
        /// instead of polling again. The thread is then passed to ThreadExtensions.AbortThread.
        /// </summary>
        public void Shutdown()
        {
            ShouldRun = false;
            mAutoResetEvent.Set();
            ThreadExtensions.AbortThread(mBackgroundThread);
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while a dashboard
        /// rebuild is adding languages.
        /// </summary>
        public List<string> GetActiveLanguages()
        {
            lock (ActiveLanguages)
            {
                return ActiveLanguages.ToList();
            }
        }

        /// <summary>
        /// Only ends the background wait early; the poll still uses the Changes flag to decide
        /// whether anything is rebuilt.
        /// </summary>
        public void OnDemandSync ()
        {
            mAutoResetEvent.Set(); // Wake the thread!
        }
        /// <summary>
        /// Order matters here. The cache is replaced after Entries, so later queries compute from
        /// the new entries, and StatisticsUpdated is raised only after Dashboard has been rebuilt.
        /// </summary>
        private void UpdateEntries(PeripheralsStatisticsEntry[] statistics)
        {
            Entries = statistics.ToList();
            LastQueriesCache = new ConcurrentDictionary<string, PersonalMetricsResponse>();

            UpdateDataForDashboard();
            StatisticsUpdated();
        }

        /// <summary>
        /// Sums over every entry regardless of adapter, language or date, except for the 30-day
        /// total. With no entries, the previous Dashboard is kept. Otherwise Dashboard is first
        /// replaced by a new object and then filled in field by field.
        /// </summary>
        private void UpdateDataForDashboard()
        {
            // If new data has arrived => We need to evaluate the relevant dashboard data.
            if (Entries.IsNullOrEmpty()) return;

            Dashboard = new DashboardStatistics();

            SafeCodeRunner.Run(() =>
            {
                int totalManuallyIncrementalKeystrokes = 0;
                int totalSyrirasUsedforPrediction = 0;
                double totalTime = 0;
                int totalWordsCreated = 0;
                Dictionary<DateTime,double> graphDataPoints = new Dictionary<DateTime, double>();
                foreach (var e in Entries)
                {
                    // Locked for each entry because GetActiveLanguages may copy the set from
                    // another thread.
                    lock (ActiveLanguages)
                    {
                        ActiveLanguages.Add(e.Language3Iso);
                    }
                    Dashboard.KeystrokesPredicted += e.SyriraedIncrementKeystrokes;
                    Dashboard.TimeGainedInSeconds += e.TotalTimeGainedSeconds;
                    
                    // Entries last updated up to 30 days ago add their whole gain here; older
                    // entries count only in the all-time total.
                    if (e.LastUpdated.RelativeToNow().TotalDays <= 30) Dashboard.TimeGainedLast30DaysInSeconds += e.TotalTimeGainedSeconds;

                    totalManuallyIncrementalKeystrokes += e.ManuallyIncrementalKeystrokes;
                    totalSyrirasUsedforPrediction += e.SyriraedIncrementKeystrokes;
                    totalWordsCreated += e.WordsCreated;
                    totalTime += e.TotalWorkingSeconds;

                    var key = e.LastUpdated.Date;
                    // Only dates with a positive gain get a graph point, so dates without gain are
                    // absent rather than plotted as zero. Several entries on one date are merged
                    // into that date's point by AddOrAggregate.
                    if (e.TotalTimeGainedSeconds > 0)
                        graphDataPoints.AddOrAggregate(key, e.TotalTimeGainedSeconds);
                }
                // Efficiency and words per minute are computed from the grand totals, not averaged
                // per entry, so entries with more keystrokes or time weigh more.
                Dashboard.TypingEfficiency = totalSyrirasUsedforPrediction.TypingEfficiency(totalManuallyIncrementalKeystrokes);
                Dashboard.WordsPerMinute = totalWordsCreated.WordPerMinute(totalTime);
                // The graph is thinned by DecimateDataPoints using the Dashboard_MaxDataPoints
                // setting, then converted to its minutes form for display.
                var aggreatedGraphData = graphDataPoints.DecimateDataPoints(UIParametersManager.Instance.Dashboard_MaxDataPoints);
                Dashboard.AggregatedTimeGainedGraph = aggreatedGraphData.TimeGainedInMinutesGraph();

                // Now calculate the syriraer level
                int pendingTime = 0;
                // The level comes from all-time gained seconds. The evaluator also returns,
                // through the out parameter, the value stored as the minutes gained toward the
                // level.
                Dashboard.SyriraerLevel_LevelValue = PersonalLevels.PersonalLevelEvaluator.Instance.SyriraerLevel(Dashboard.TimeGainedInSeconds, out pendingTime);
                Dashboard.SyriraerLevel_MinutesGainedForLevel = pendingTime;
            });
        }

        /// <summary>
        /// Returns the shared Empty object when no entries are loaded, and a cached object when the
        /// same key was asked for since the last entry change, so callers share these objects. A
        /// failed TryGetValue leaves result null. When the filter then matches nothing, the lambda
        /// returns early and the final line maps that null to Empty.
        /// </summary>
        public PersonalMetricsResponse Query(int adapterID, int timeFrameInDaysAgo, string language3Iso)
        {
            // If we don't even have entris, we definitly don't have matching data points!
            if (Entries.IsNullOrEmpty()) return PersonalMetricsResponse.Empty;

            // Produces a key such as "2_30_eng" for adapter 2, 30 days and language "eng". The
            // adapter number is cast to byte first, so only its low byte goes into the key.
            var queryKey = "{0}_{1}_{2}".SafeFormat((byte)adapterID, timeFrameInDaysAgo, language3Iso);

            // First of all, go check if we haven't already computed this analysis!
            PersonalMetricsResponse result = PersonalMetricsResponse.Empty;
            // Taken once, so a result computed from entries that a poll replaced meanwhile goes to
            // the dropped cache, not the new one.
            var queriesCache = LastQueriesCache;
            if (queriesCache.TryGetValue(queryKey, out result))
            {
                return result;
            }

            SafeCodeRunner.Run(() =>
            {
                // We didn't find cached information, so we need to compute it right now!
                var statisticsEntriesToRepresent = GetDataPointsToRepresent(adapterID, timeFrameInDaysAgo, language3Iso);

                if (statisticsEntriesToRepresent.IsNullOrEmpty()) return;

                // Now that we got them, we should arrange it in maps of timestamp => data
                Dictionary<DateTime, double> timeGainedGraph = new Dictionary<DateTime, double>();
                Dictionary<DateTime, double> typingEfficiencyGraph = new Dictionary<DateTime, double>();
                Dictionary<DateTime, double> predictionUsageGraph = new Dictionary<DateTime, double>();
                Dictionary<DateTime, double> spellingWordsCorrectionGraph = new Dictionary<DateTime, double>();
                Dictionary<DateTime, double> wordsPerMinGraph = new Dictionary<DateTime, double>();
                Dictionary<DateTime, double> typingTimeGraph = new Dictionary<DateTime, double>();
                int totalManuallyIncrementalKeystrokes = 0;
                int totalSyrirasUsedforPrediction = 0;
                double totalTimeInSeconds = 0;
                int totalWordsCreated = 0;
                double totalWords_PredictiveSpelling = 0;
                double totalTimeGainedInSeconds = 0;

                foreach (var entry in statisticsEntriesToRepresent)
                {
                    var key = entry.LastUpdated.Date;

                    // Accumulate values for raw metrics calculation
                    totalManuallyIncrementalKeystrokes += entry.ManuallyIncrementalKeystrokes;
                    totalSyrirasUsedforPrediction += entry.SyriraedIncrementKeystrokes;
                    totalTimeInSeconds += entry.TotalWorkingSeconds;
                    totalWordsCreated += entry.WordsCreated;
                    totalWords_PredictiveSpelling += entry.Words_PredictiveSpelling;
                    totalTimeGainedInSeconds += entry.TotalTimeGainedSeconds;
                    
                    // Time gained, keystrokes predicted, spelling corrections and typing time get
                    // a point only for positive values. Efficiency and words per minute get a
                    // point for every day, including days with zero values.
                    if (entry.TotalTimeGainedSeconds > 0)
                        timeGainedGraph.AddOrAggregate(key, entry.TotalTimeGainedSeconds);
                    typingEfficiencyGraph.AddOrAggregate(key, entry.SyriraedIncrementKeystrokes.TypingEfficiency(entry.ManuallyIncrementalKeystrokes));
                    if (entry.SyriraedIncrementKeystrokes > 0)
                        predictionUsageGraph.AddOrAggregate(key, entry.SyriraedIncrementKeystrokes);
                    if (entry.Words_PredictiveSpelling > 0)
                        spellingWordsCorrectionGraph.AddOrAggregate(key, entry.Words_PredictiveSpelling);
                    wordsPerMinGraph.AddOrAggregate(key, entry.WordsCreated.WordPerMinute(entry.TotalWorkingSeconds));
                    if (entry.TotalWorkingSeconds > 0)
                        typingTimeGraph.AddOrAggregate(key, entry.TotalWorkingSeconds);
                    
                }
                // Now check we bring only MAX sample points
                result = new PersonalMetricsResponse();
                var maxDataPoints = UIParametersManager.Instance.PersonalMetrics_MaxDataPoints;

                result.Graph_TimeGained_InSeconds = timeGainedGraph.DecimateDataPoints(maxDataPoints);
                // Efficiency, words per minute and typing time also pass through ToDisplayGraph
                // after decimation; the other three graphs are used as decimated.
                result.Graph_TypingEfficiency = typingEfficiencyGraph.DecimateDataPoints(maxDataPoints).ToDisplayGraph();
                result.Graph_KeystrokesPredicted = predictionUsageGraph.DecimateDataPoints(maxDataPoints);
                result.Graph_SpellingCorrections = spellingWordsCorrectionGraph.DecimateDataPoints(maxDataPoints);
                result.Graph_WordsPerMinute = wordsPerMinGraph.DecimateDataPoints(maxDataPoints).ToDisplayGraph();
                result.Graph_DailyTypingTime = typingTimeGraph.DecimateDataPoints(maxDataPoints).ToDisplayGraph();
                // Now change the scale of this graph to its minute version.
                if (result.Graph_DailyTypingTime != null && result.Graph_DailyTypingTime.DataPoints.SafeAny())
                    result.Graph_DailyTypingTime.DataPoints.ForEach((e) => e.Value = e.Value / 60);

                result.Metric_TimeGained_InSeconds = totalTimeGainedInSeconds;
                result.Metric_KeystrokesPredicted = totalSyrirasUsedforPrediction;
                result.Metric_SpellingCorrections = totalWords_PredictiveSpelling;
                result.Metric_TypingEfficiency = totalSyrirasUsedforPrediction.TypingEfficiency(totalManuallyIncrementalKeystrokes);
                result.Metric_WordsPerMinute = totalWordsCreated.WordPerMinute(totalTimeInSeconds);
                // Count is the number of distinct days after per-day folding, so this gives the
                // average minutes per active day. For example, 3 days totalling 5400 seconds give
                // 90 / 3 = 30.
                result.Metric_DailyTypingTime_InMinutes = (totalTimeInSeconds / 60) / statisticsEntriesToRepresent.Count;

                // Now cache this entire thing to not leave unfinished....
                queriesCache.TryAdd(queryKey, result);

            });

            return result != null ? result : PersonalMetricsResponse.Empty;
            

        }

        /// <summary>
        /// Returns null when no entries are loaded and an empty string when the filter matches no
        /// day. Otherwise it returns a header line plus one tab-separated row per day, in date
        /// order.
        /// </summary>
        public string Export (int adapterID, int timeFrameInDaysAgo, string language3Iso)
        {
            // If we don't even have entris, we definitly don't have matching data points!
            if (Entries.IsNullOrEmpty()) return null;

            StringBuilder sb = new StringBuilder();
            SafeCodeRunner.Run(() =>
            {
                var statisticsEntriesToRepresent = GetDataPointsToRepresent(adapterID, timeFrameInDaysAgo, language3Iso);

                if (statisticsEntriesToRepresent.IsNullOrEmpty()) return;

                sb.AppendLine("Date\t\t\tAdapter\t\t\tLanguage3Iso\t\tManuallyIncrementaltyKeystrokes\t\tSyriraedIncrementKeystrokes\t\tWordsPredictiveSpelling\t\tTotalTimeGainedMinutes\t\tTotalTypingEfficiency\tWordsPerMinute");
                foreach (var s in statisticsEntriesToRepresent)
                {
                    var day = s.LastUpdated; 
                    // The numeric adapter ID is cast straight to the AdapterName enum, so an ID
                    // with no named member prints as its number.
                    AdapterName adapter = (AdapterName)s.AdapterID;
                    var language = s.Language3Iso.ConvertToFullNamedLanguage();
                    var manuallyIncrementalKeystrokes = s.ManuallyIncrementalKeystrokes;
                    var syriraedKeystrokesAmount = s.SyriraedIncrementKeystrokes;
                    var wordsPredectiveSpelling = s.Words_PredictiveSpelling;
                    // Gained time is exported in minutes, while efficiency and words per minute
                    // are recomputed from that day's own counts.
                    var totalTimeGainedMin = s.TotalTimeGainedSeconds / 60;
                    var totalTypingEfficiency = s.SyriraedIncrementKeystrokes.TypingEfficiency(s.ManuallyIncrementalKeystrokes);
                    var wordsPerMinute = s.WordsCreated.WordPerMinute(s.TotalWorkingSeconds);

                    var line = "{0}\t\t\t{1}\t\t{2}\t\t{3}\t\t\t\t\t\t{4}\t\t\t\t{5}\t\t\t\t{6}\t\t\t\t{7}\t\t\t\t\t\t\t\t\t\t\t\t\t{8}".SafeFormat(day.ToString("dd-MM-yyyy"), adapter, language, manuallyIncrementalKeystrokes, syriraedKeystrokesAmount, wordsPredectiveSpelling, totalTimeGainedMin, totalTypingEfficiency, wordsPerMinute);
                    sb.AppendLine(line);
                }
            });

            return sb.ToString();

        }

        /// <summary>
        /// Keeps entries that match all three filters, where adapter 0 and an empty language each
        /// mean any, and folds them into one entry per calendar date. The folded entry copies
        /// adapter, language and timestamp from the first match of that day, so a day that mixes
        /// adapters or languages reports the first one's.
        /// </summary>
        private List<PeripheralsStatisticsEntry> GetDataPointsToRepresent (int adapterID, int timeFrameInDaysAgo, string language3Iso)
        {
            // The cutoff is midnight today minus the frame, and the test below is strict. For
            // example, with a frame of 7 on day 10, entries must be later than 00:00 on day 3, so
            // up to eight calendar dates qualify.
            var timeDiff = DateTime.Today - TimeSpan.FromDays(timeFrameInDaysAgo);
            Dictionary<DateTime, PeripheralsStatisticsEntry> dateDataDataDictionary = new Dictionary<DateTime, PeripheralsStatisticsEntry>();
            foreach (var entry in Entries)
            {
                // filter by the AdapterName
                if (adapterID == 0 || entry.AdapterID == adapterID)
                {
                    // filter by time frame
                    if (entry.LastUpdated > timeDiff)
                    {
                        // filter by language 3 iso
                        if (language3Iso.IsNullOrEmpty() || entry.Language3Iso == language3Iso)
                        {
                            // Great! this one represent to our criteria. Add it to the map!

                            var key = entry.LastUpdated.Date; // Forget time. look only on the dates. cutoff hours and minutes
                            // A fresh entry holds only the identifying fields. Every matching
                            // entry for that date, the first one included, is then merged into it
                            // through Aggregate.
                            if (!dateDataDataDictionary.ContainsKey(key))
                            {
                                dateDataDataDictionary.Add(key, new PeripheralsStatisticsEntry()
                                {
                                    AdapterID = entry.AdapterID, // Set only what data we will need for the metrics!
                                    Language3Iso = entry.Language3Iso,
                                    LastUpdated = entry.LastUpdated
                                });
                            }
                            dateDataDataDictionary[key].Aggregate(entry);
                        }
                    }

                }
            }

            // Now we have the dictionary holding every day aggregated statistics => order it by date and resurface it as an ordered list!
            return dateDataDataDictionary.OrderBy((e) => e.Key).SafeConvertAll((e) => e.Value);
        }

        /// <summary>
        /// Returns the last non-null categories string received, or null before any poll has
        /// returned one.
        /// </summary>
        public string GetLinkedCategories ()
        {
            return TopLinkedCategories;
        }
    }

    #endregion



}
