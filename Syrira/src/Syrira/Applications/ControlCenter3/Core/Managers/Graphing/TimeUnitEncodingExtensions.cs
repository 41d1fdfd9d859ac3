namespace Syrira.Applications.ControlCenter3.Core.Managers.Graphing
{
    /// <summary>
    /// Extensions for encoding time values as time display units.
    /// </summary>
    public static class TimeUnitEncodingExtensions
    {
        /// <summary>
        /// Encodes time value into a unit with one of the following limits: seconds, minutes or hours.
        /// </summary>
        /// <param name="seconds">The time value</param>
        public static EncodedTimeValue EncodeTimeValueUpToHours(this int seconds)
        {
            // Widens to double so both overloads share one set of unit thresholds.
            return EncodeTimeValueUpToHours((double)seconds);
        }


        /// <summary>
        /// Encodes time value into a unit with one of the following limits: seconds, minutes or hours.
        /// </summary>
        /// <param name="seconds">The time value</param>
        public static EncodedTimeValue EncodeTimeValueUpToHours(this double seconds)
        {
            // Zero is reported in minutes, not seconds, so an empty value shows in the same unit
            // as short durations.
            if (seconds == 0)
                return new EncodedTimeValue { TimeValue = 0, Unit = TimeUnit.Minutes };

            // Negative values also land here and stay in seconds.
            if (seconds < 60)
                return new EncodedTimeValue { TimeValue = seconds, Unit = TimeUnit.Seconds };

            if (seconds < 3600)
                return new EncodedTimeValue { TimeValue = seconds / 60, Unit = TimeUnit.Minutes };

            // No upper unit, so long spans stay in hours. For example, 5400 seconds gives 1.5
            // hours and 172800 seconds gives 48 hours.
            return new EncodedTimeValue { TimeValue = seconds / 3600, Unit = TimeUnit.Hours };
        }


        /// <summary>
        /// Encodes time value into a unit with one of the following limits: seconds, minutes, hours or days.
        /// </summary>
        /// <param name="seconds">The time value</param>
        public static EncodedTimeValue EncodeTimeValueUpToDays(this double seconds)
        {
            if (seconds == 0)
                return new EncodedTimeValue { TimeValue = 0, Unit = TimeUnit.Minutes };

            if (seconds < 60)
                return new EncodedTimeValue { TimeValue = seconds, Unit = TimeUnit.Seconds };

            if (seconds < 3600)
                return new EncodedTimeValue { TimeValue = seconds / 60, Unit = TimeUnit.Minutes };

            if (seconds < 86400)
                return new EncodedTimeValue { TimeValue = seconds / 3600, Unit = TimeUnit.Hours };

            // Fractional days are kept. For example, 129600 seconds gives 1.5 days.
            return new EncodedTimeValue { TimeValue = seconds / 86400, Unit = TimeUnit.Days };
        }
    }
}
