using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Win32;
using Syrira.Deployment.Wix.Setup2.Bootstrapper;
using Syrira.Deployment.Wix.Setup2.SmartUninstaller.Core;
using Syrira.Deployment.Wix.Setup2.Utilities;
using Syrira.Infra.CommonUtilities;

namespace Syrira.Deployment.Wix.Setup2.Controllers.Install
{
    /// <summary>
    /// What the running setup knows about itself, for reports. Each read falls back to an empty
    /// value instead of throwing.
    /// </summary>
    public static class BootstrapperMetadataServices
    {
        /// <summary>
        /// The names of this setup's flags that are marked on this machine.
        /// </summary>
        public static List<string> DetectMarkers()
        {
            try
            {
                return new[] { Office365_TextPredictions_Manager.Word365_PredictionFlag, Office365_TextPredictions_Manager.Outlook365_PredictionFlag }
                    .Where(FlagsMarker.IsMarked).ToList();
            }
            catch
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// The highest progress percentage the scenario reached.
        /// </summary>
        public static int TryGetProgressValue()
        {
            try
            {
                return BootstrapperAdapterV2.Instance.Telemetry.GetMaxProgressValue();
            }
            catch
            {
                return 0;
            }
        }

        public static double TryGetSecondsSinceInstallationStart()
        {
            try
            {
                return BootstrapperAdapterV2.Instance.Telemetry.TimeSinceScenarioStarted().TotalSeconds;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// The user's guid created before this setup ran (HKLM\SOFTWARE\Syrira\SyriraUserGuid), or
        /// Guid.Empty.
        /// </summary>
        public static Guid TryGetPreCreatedGuid()
        {
            try
            {
                Guid guid;
                return Guid.TryParse(SyriraFlexibleRegistryServices.Instance.GetString(RegistryHive.LocalMachine, @"SOFTWARE\Syrira", "SyriraUserGuid"), out guid) ? guid : Guid.Empty;
            }
            catch
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// This setup's version as Major.Minor, e.g. 6.1; 0 when unknown.
        /// </summary>
        public static double TryGetBootstrapperVersion()
        {
            try
            {
                var version = BootstrapperAdapterV2.Instance.InstallationMetadata.BootstrapperVersion;
                return double.Parse(version.Major + "." + version.Minor, CultureInfo.InvariantCulture);
            }
            catch
            {
                return 0;
            }
        }
    }
}
