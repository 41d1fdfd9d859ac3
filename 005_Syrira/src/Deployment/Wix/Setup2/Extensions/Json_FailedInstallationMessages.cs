using Syrira.Infra.CommonExtensions;
using Syrira.UnifiedKernel.Migration;
using Syrira.UnifiedKernel.Private._Contract;
using Syrira.UnifiedKernel.ProjectStructure;
using Syrira.UnifiedKernel.PublicInformationServices;
using Syrira.UnifiedKernel.TableComposition.Services.Internal.BaseHandlers;
using System;

namespace Syrira.Deployment.Wix.Setup2.Extensions
{
    /// <summary>
    /// Serialized into InstallerFailure_LogData_JSON_Class. Support requests leave Exception empty;
    /// error reports leave ContactEmailAddress empty.
    /// </summary>
    public class Json_FailedInstallationMessages
    {
        public string ContactEmailAddress { get; set; }

        public double SecondsPassedSinceClickingInstall { get; set; }
        public int MaxProgressPercentage { get; set; }

        public string Exception { get; set; }
    }

}
