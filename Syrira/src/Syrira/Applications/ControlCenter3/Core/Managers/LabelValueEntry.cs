/*
 * Holds one labeled, dated point of a graph, its value and a count of originating entries.
 * ToString shows only the label and value, e.g. [Mon : 12.5].
 */
using Syrira.Infra.CommonExtensions;
using System;

namespace Syrira.Applications.ControlCenter3.Core.Managers
{
    public class LabelValueEntry
    {
        public string Label
        {
            get;
            set;
        }

        public DateTime Date
        {
            get;
            set;
        }

        public double Value
        {
            get;
            set;
        }

        public int OriginatingEntriesCount
        {
            get;
            set;
        }

        public override string ToString()
        {
            return StringExtentions.SafeFormat("[{0} : {1}]", Label, Value);
        }
    }
}
