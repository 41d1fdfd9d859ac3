/*
 * Aggregates statistics entries into chart buckets by month, quarter, half-year or year. Each
 * public method passes a date-to-label function to one shared grouping routine, which sums
 * SecondsGained per label, counts contributing entries, and returns the buckets in date order.
 */
using System.Collections.Generic;
using System.Linq;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Corpus.Common;
using Syrira.Infra.CommonExtensions;

static class StatistixGroupingExtensions {
  internal static List<LabelValueEntry> ToMonthlyLabels(this List<BusinessStatistixEntry> entries) {
    return entries.GroupByPeriod(Syrira.Applications.ControlCenter3.Core.Managers.GraphEvaluationExtensions.ToFriendlyLabel_Months);
  }

  internal static List<LabelValueEntry> ToQuarterlyLabels(this List<BusinessStatistixEntry> entries) {
    return entries.GroupByPeriod(Syrira.Applications.ControlCenter3.Core.Managers.DateEvaluationExtensions.ToQuarter);
  }

  internal static List<LabelValueEntry> ToHalfYearLabels(this List<BusinessStatistixEntry> entries) {
    return entries.GroupByPeriod(Syrira.Applications.ControlCenter3.Core.Managers.DateEvaluationExtensions.ToHalfYear);
  }

  internal static List<LabelValueEntry> ToYearLabels(this List<BusinessStatistixEntry> entries) {
    // The year is inserted into a format string returned by Module1.hp.
    return entries.GroupByPeriod(date => Module1.hp<string>(897875976u).SafeFormat(date.Year));
  }

  /// <summary>
  /// Buckets are keyed by label text, so any dates the selector maps to the same string merge into
  /// one bucket.
  /// </summary>
  static List<LabelValueEntry> GroupByPeriod(this List<BusinessStatistixEntry> entries, System.Func<System.DateTime, string> labelSelector) {
    Dictionary<string, LabelValueEntry> groups = new Dictionary<string, LabelValueEntry>();
    foreach (var entry in entries) {
      // Day is pinned to 1; an out-of-range Month or Year makes this constructor throw.
      var date = new System.DateTime(entry.Year, entry.Month, 1);
      var label = labelSelector(date);
      if (false == groups.ContainsKey(label)) {
        // A bucket keeps the date of the first entry seen for its label; for March then January in
        // one quarter, it is dated March 1 and sorted by that.
        groups.Add(label, new LabelValueEntry { Date = date, Label = label, Value = 0 });
      }

      groups[label].Value += entry.SecondsGained;
      groups[label].OriginatingEntriesCount++;
    }

    if (groups.IsNullOrEmpty()) {
      return new List<LabelValueEntry>();
    } else {
      // Null input never reaches here, since foreach throws first.
      return groups.Values.OrderBy(group => group.Date).ToList();
    }
  }
}
