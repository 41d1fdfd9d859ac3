/*
 * Holds a time amount as a number together with the unit it is measured in, as two plain
 * read-write properties.
 */
namespace Syrira.Applications.ControlCenter3.Core.Managers.Graphing
{
    public class EncodedTimeValue
    {
        private TimeUnit unit;
        private double timeValue;

        public TimeUnit Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        public double TimeValue
        {
            get { return timeValue; }
            set { timeValue = value; }
        }
    }
}
