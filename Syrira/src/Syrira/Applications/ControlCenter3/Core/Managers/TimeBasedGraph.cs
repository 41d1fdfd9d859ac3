/*
 * Wraps a list of labeled data points together with the time unit that groups them. Create builds
 * the points by passing daily totals, keyed by date, to
 * GraphEvaluationExtensions.EvaluateGraphProjection with the chosen unit.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Graphing;
using Syrira.Infra.CommonExtensions;
using System;
using System.Collections.Generic;

namespace Syrira.Applications.ControlCenter3.Core.Managers
{
    public class TimeBasedGraph
    {
        public static TimeBasedGraph Create(Dictionary<DateTime, double> dailyStats, TimeUnit unit)
        {
            return new TimeBasedGraph()
            {
                DataPoints = GraphEvaluationExtensions.EvaluateGraphProjection(dailyStats, unit),
                MeasureUnit = unit
            };
        }

        public List<LabelValueEntry> DataPoints
        {
            get;
            set;
        }

        public TimeUnit MeasureUnit
        {
            get;
            set;
        }

        public override string ToString()
        {
            // A null or empty point list gives an empty string. Otherwise the result looks like
            // [<unit>] - [a : 1] | [b : 2].
            if (DataPoints.IsNullOrEmpty())
            {
                return string.Empty;
            }
            var dataPointsString = DataPoints.SafeConvertAll(a => a.ToString()).JoinByString(" | ");
            return StringExtentions.SafeFormat("[{0}] - {1}", MeasureUnit, dataPointsString);
        }
    }
}
