using Syrira.Applications.ControlCenter3.Core.Managers.Graphing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrira.Applications.ControlCenter3.Core.Managers
{
    /// <summary>
    /// Per-day values to graphs: values of one day are summed, neighbouring days are merged so that
    /// at most a given number of points remain, and each point keeps how many days it holds.
    /// </summary>
    public static class GraphEvaluationExtensions
    {
        public static void AddOrAggregate(this Dictionary<DateTime, double> dailyStats, DateTime key, double value)
        {
            double current;
            dailyStats.TryGetValue(key, out current);
            dailyStats[key] = current + value;
        }

        /// <summary>
        /// Days in date order are merged in runs of equal length; a point takes the date of its
        /// first day, the sum of the run and the run's length as OriginatingEntriesCount. The values
        /// keep the callers' unit.
        /// </summary>
        public static TimeBasedGraph DecimateDataPoints(this Dictionary<DateTime, double> dailyStats, int maxDataPoints)
        {
            var days = dailyStats.OrderBy(e => e.Key).ToList();
            int daysPerPoint = Math.Max(1, (int)Math.Ceiling(days.Count / (double)Math.Max(1, maxDataPoints)));

            var points = new Dictionary<DateTime, double>();
            var counts = new List<int>();
            for (int i = 0; i < days.Count; i += daysPerPoint)
            {
                var run = days.Skip(i).Take(daysPerPoint).ToList();
                points.Add(run[0].Key, run.Sum(e => e.Value));
                counts.Add(run.Count);
            }

            var graph = TimeBasedGraph.Create(points, TimeUnit.Seconds);
            for (int i = 0; i < counts.Count; i++)
            {
                graph.DataPoints[i].OriginatingEntriesCount = counts[i];
            }
            return graph;
        }

        /// <summary>
        /// For graphs of daily ratios or averages: each merged point shows the mean of its days.
        /// </summary>
        public static TimeBasedGraph ToDisplayGraph(this TimeBasedGraph graph)
        {
            graph.DataPoints.ForEach(e => e.Value = e.Value / Math.Max(1, e.OriginatingEntriesCount));
            return graph;
        }

        public static TimeBasedGraph TimeGainedInMinutesGraph(this TimeBasedGraph graph)
        {
            graph.DataPoints.ForEach(e => e.Value = e.Value / 60);
            graph.MeasureUnit = TimeUnit.Minutes;
            return graph;
        }

        /// <summary>
        /// Values given in seconds, as points in date order in the given unit, labelled by day.
        /// </summary>
        public static List<LabelValueEntry> EvaluateGraphProjection(Dictionary<DateTime, double> dailyStats, TimeUnit unit)
        {
            double secondsPerUnit = unit == TimeUnit.Days ? 86400 : unit == TimeUnit.Hours ? 3600 : unit == TimeUnit.Minutes ? 60 : 1;
            return dailyStats.OrderBy(e => e.Key).Select(e => new LabelValueEntry
            {
                Date = e.Key,
                Label = e.Key.ToString("dd/MM"),
                Value = e.Value / secondsPerUnit,
                OriginatingEntriesCount = 1
            }).ToList();
        }

        public static string ToFriendlyLabel_Months(DateTime date)
        {
            return date.ToString("MMM yyyy");
        }
    }
}
