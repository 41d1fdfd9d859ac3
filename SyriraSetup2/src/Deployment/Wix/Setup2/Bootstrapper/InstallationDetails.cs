/*
 * Works out what the bootstrapper will do by comparing its own version with the installed one, and
 * supplies the UI texts for that scenario. Create stores both versions, then derives the scenario
 * and the installation path. The checks go in order: nothing installed means a first install, an
 * older bootstrapper a downgrade, and a newer one an upgrade. With equal versions, an uninstall
 * launch action means uninstall, and any other means up to date. Scenario detection reads
 * BootstrapperAdapterV2.Instance.App, so the engine application must already be connected.
 */
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Deployment.Wix.Setup2.Extensions;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

using System;

namespace Syrira.Deployment.Wix.Setup2.Bootstrapper
{
    public static class InstallationDetailsExtensions
    {
        /// <summary>
        /// True only for the two scenarios that install files; the adapter uses it to choose the
        /// retry and hand-on steps.
        /// </summary>
        public static bool IsFreshOrUpgradedInstallation(this InstallationScenario scenario)
        {
            return scenario == InstallationScenario.FirstTimeInstallation ||
                   scenario == InstallationScenario.UpgradeExistingInstallation;
        }
    }

    public class InstallationDetails
    {
        public Version BootstrapperVersion { get; set; }
        public Version ExistingVersion { get; set; }

        public InstallationScenario InstallationScenario { get; set; }

        public string SyriraInstallationPath { get; set; }

        public static InstallationDetails Create(Version bootstrapperVersion, Version existingVersion)
        {
            var result = new InstallationDetails
            {
                BootstrapperVersion = bootstrapperVersion,
                ExistingVersion = existingVersion,
            };


            result.InstallationScenario = result.DetectInstallationScenario();
            result.SyriraInstallationPath = SyriraInstallationPathResolver.Instance.GetMasterFolderForUserDataWithoutSyriraToken();
            return result;
        }

        /// <summary>
        /// Uninstall is reachable only when the versions are equal. For example, bootstrapper 2.1
        /// over existing 2.0 gives an upgrade even when the launch action is uninstall.
        /// </summary>
        private InstallationScenario DetectInstallationScenario()
        {
            if (this.ExistingVersion==null)
                return InstallationScenario.FirstTimeInstallation;

            if (this.BootstrapperVersion < ExistingVersion)
                return InstallationScenario.DowngradeExistingInstallation;

            if (this.BootstrapperVersion > ExistingVersion)
                return InstallationScenario.UpgradeExistingInstallation;

            if (BootstrapperAdapterV2.Instance.App.Command.Action == LaunchAction.Uninstall)
                return InstallationScenario.Uninstall;

            // Same_Version = Don't do anything. 
            return InstallationScenario.CurrentVersionIsTheLatestOne;
        }

        private InstallationDetails()
        {
        }

        /// <summary>
        /// Returns an empty string for a downgrade and throws for any value not listed.
        /// </summary>
        public string ExecutionString
        {
            get
            {
                switch (InstallationScenario)
                {
                    case InstallationScenario.FirstTimeInstallation:
                        return "Install";

                    case InstallationScenario.UpgradeExistingInstallation:
                        return "Upgrade";

                    case InstallationScenario.DowngradeExistingInstallation:
                        return string.Empty;

                    case InstallationScenario.CurrentVersionIsTheLatestOne:
                        return "UpToDate";

                    case InstallationScenario.Uninstall:
                        return "Uninstall";

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Set from outside; TheUserDidntApproveTheElevatedPermissionsScreen reads it.
        /// </summary>
        public int ProgressValue { get; set; }

        /// <summary>
        /// For example, an upgrade at 42 gives "Upgrading 42%"; CurrentVersionIsTheLatestOne has no
        /// case here and throws.
        /// </summary>
        public string ExecutionProgressString(int progressValue)
        {
            switch (InstallationScenario)
            {
                case InstallationScenario.FirstTimeInstallation:
                    return string.Format("Installing {0}%", progressValue);

                case InstallationScenario.UpgradeExistingInstallation:
                    return string.Format("Upgrading {0}%", progressValue);

                case InstallationScenario.DowngradeExistingInstallation:
                    return string.Empty;

                case InstallationScenario.Uninstall:
                    return string.Format("Removing {0}%", progressValue);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override string ToString()
        {
            return string.Format("BootstrapperVersion={0}, ExistingVersion={1}, Scenario={2}", BootstrapperVersion,
                                 ExistingVersion, InstallationScenario);
        }

        /// <summary>
        /// An upgrade shows the bootstrapper's version; CurrentVersionIsTheLatestOne falls to the
        /// default and throws.
        /// </summary>
        public string ExecuteButtonString()
        {
            switch (InstallationScenario)
            {
                case InstallationScenario.FirstTimeInstallation:
                    return "Install";

                case InstallationScenario.UpgradeExistingInstallation:
                    return String.Format("Upgrade to {0}", BootstrapperVersion.ToFriendlyString());

                case InstallationScenario.DowngradeExistingInstallation:
                    return string.Empty;

                case InstallationScenario.Uninstall:
                    return "Remove";

                default:
                    throw new ArgumentOutOfRangeException("InstallationScenario", InstallationScenario, null);
            }
        }

        /// <summary>
        /// True only for an install or upgrade whose ProgressValue is still 0; every other scenario
        /// gives false.
        /// </summary>
        public bool TheUserDidntApproveTheElevatedPermissionsScreen()
        {
            if (InstallationScenario == InstallationScenario.FirstTimeInstallation ||
                InstallationScenario == InstallationScenario.UpgradeExistingInstallation)
            {
                if (ProgressValue == 0)
                    return true;
            }

            return false;
        }
    }
}
