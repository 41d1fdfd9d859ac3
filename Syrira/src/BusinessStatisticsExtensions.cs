/*
 * Reduces business-statistics entries to dashboard figures: network-wide totals and rates, a
 * ranking of per-user seconds gained over a recent window of months, and activity labels that get
 * coarser as the data spans more distinct months. Entries are fed one by one into a single
 * aggregator, and the ratios are derived from its one export.
 */
using Syrira.Applications.ControlCenter3.Core;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
using Syrira.Corpus.Common;
using Syrira.Infra.CommonExtensions;
using Syrira.Model.Semantix.Algorithm;
using System;
using System.Collections.Generic;
using System.Linq;

internal static class BusinessStatisticsExtensions
{

	internal static NetworkMetricsResponse_Metrics ToNetworkMetrics(this List<BusinessStatistixEntry> entries)
	{
		if ( entries.IsNullOrEmpty() )
			return NetworkMetricsResponse_Metrics.Empty;

		// Export is read only after every entry is fed, so the totals cover the whole list.
		var calc = new BusinessStatistixEntry_OutputAggregator();

		foreach ( var item in entries )
		{
			calc.Feed(item);
		}

		var output = new NetworkMetricsResponse_Metrics();
		var result = calc.Export();

		output.Network_SecondsGained = result.SecondsGained;
		output.Network_SpellingCorrections = result.SpellingCorrections;
		output.Network_KeystrokedPredicted = result.KeystrokesPredicted;
		
		output.Network_TypingEfficiency = result.KeystrokesPredicted.TypingEfficiency(result.KeystrokesManuallyTyped);
		output.Network_WordsPerMinute = result.WordsCreated.WordPerMinute(result.TotalWorkingSeconds);
		// The cast makes this a floating-point division, so 3600 working seconds over 4 distinct
		// days gives 900.0; a zero day count gives infinity or NaN instead of throwing.
		output.Network_DailyTypingTimeAvg_InSeconds = ( double ) result.TotalWorkingSeconds / result.DistinctWorkingDays;

		return output;
	}

	internal static List<int> GetTopUserSecondsGained(this Dictionary<Guid, BusinessStatistixOutput_V2_PerUserData> entries, int numOfMonths, int rows = 15)
	{
		if ( entries.IsNullOrEmpty() )
			return new List<int>();

		var today = DateTime.Today;
		var currentMonthDate = new DateTime(today.Year, today.Month, 1);

		// With today in mid-June and numOfMonths 3, this is March 1, so March through the current
		// partial June month are summed.
		var monthStartDate = currentMonthDate.AddMonths(-1 * numOfMonths);

		var perUserAggregations = new Dictionary<Guid, int>();

		foreach ( var aggEntryItem in entries )
		{
			var userId = aggEntryItem.Key;
			// Users with no month in the window stay at 0 and still take part in the ranking.
			if ( !perUserAggregations.ContainsKey(userId) )
				perUserAggregations.Add(userId, 0);

			foreach ( var monthlyStats in aggEntryItem.Value.MonthlyStatistics )
			{
				if ( monthlyStats.Key >= monthStartDate )
				{
					int secondsGained = monthlyStats.Value.SecondsGained;
					perUserAggregations[userId] += secondsGained;
				}
			}
		}

		if ( perUserAggregations.IsNullOrEmpty() )
			return new List<int>();

		// Only the totals are returned, highest first and capped at rows, so which user each one
		// belongs to is dropped.
		return perUserAggregations.Values.OrderByDescending(ab => ab).SafeTake(rows).SafeToList();
	}

	internal static List<LabelValueEntry> ToActivityLabelValues(this List<BusinessStatistixEntry> entries, int numOfMonths)
	{
		if ( entries.IsNullOrEmpty() )
			return new List<LabelValueEntry>();


		var distinctMonthsCount = entries.GetDistinctMonthsCount();

		// With numOfMonths 6, a span of 5 months gives monthly labels, 10 gives quarterly, 30
		// gives half-year and 40 gives yearly.
		if ( distinctMonthsCount <= numOfMonths )
		{
			return StatistixGroupingExtensions.ToMonthlyLabels(entries);
		}
		else if ( distinctMonthsCount <= ( numOfMonths * 3 ) )
		{
			return StatistixGroupingExtensions.ToQuarterlyLabels(entries);
		}
		else if ( distinctMonthsCount <= ( numOfMonths * 6 ) )
		{
			return StatistixGroupingExtensions.ToHalfYearLabels(entries);
		}
		else
		{
			return StatistixGroupingExtensions.ToYearLabels(entries);
		}

	}


	private static int GetDistinctMonthsCount(this List<BusinessStatistixEntry> entries)
	{
		if ( entries.IsNullOrEmpty() )
			return 0;

		var uniqueMonthIdentifiers = new HashSet<string>();
		foreach ( var entry in entries )
		{
			// Year and month pass through one format, so several entries from the same month count
			// once.
			var identifier = ApplicationResources.MonthIdentifierFormat.SafeFormat(entry.Year, entry.Month);
			uniqueMonthIdentifiers.Add(identifier);
		}

		return uniqueMonthIdentifiers.Count;
	}
}
