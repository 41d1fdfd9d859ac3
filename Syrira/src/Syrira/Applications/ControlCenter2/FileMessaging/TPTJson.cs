/*
 * Data object with an edition byte, a list of days, and a start and end time; FirstTimeData builds
 * the first instance with today's date as the only entry in Days.
 */
using System;
using System.Collections.Generic;
using Syrira.Infra.CommonExtensions;
using System.ServiceModel;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
using Syrira.Applications.ControlCenter3.Core.Managers.Logging;

namespace Syrira.Applications.ControlCenter2.FileMessaging
{
    public class TPTJson
    {
        public byte Edition { get; set; }
        public List<DateTime> Days { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }

        public static TPTJson FirstTimeData(byte edition, DateTime start, DateTime end)
        {
            // DateTime.Today is the local date at midnight, so that entry carries no time of day.
            return new TPTJson
            {
                Edition = edition,
                Days = new List<DateTime>{DateTime.Today},
                Start = start,
                End = end
            };
        }
    }
}
