/*
 * Failure details serialized into G3_Installation.InstallerFailure_LogData_JSON_Class: either a
 * contact email or exception text, plus progress and elapsed seconds.
 */
using Syrira.Infra.CommonExtensions;
using System;

namespace Syrira.Deployment.Wix.Setup2.Extensions
{
    public class Json_FailedInstallationMessages
    {
        public string ContactEmailAddress { get; set; }

        public double SecondsPassedSinceClickingInstall { get; set; }
        public int MaxProgressPercentage { get; set; }

        public string Exception { get; set; }
    }

}
