using System;
using Syrira.Deployment.Wix.Setup2.Bootstrapper;
using Syrira.Infra.PortableLibrary;

namespace Syrira.Deployment.Wix.Setup2.FileMessaging
{
    /// <summary>
    /// Collects the installer's milestones and saves them after each mark as the installer's file
    /// message, which the experience reports read back.
    /// </summary>
    public class InstallerLogger
    {
        #region Properties

        public static volatile InstallerLogger Instance = new InstallerLogger();

        private readonly Json_InstallerCollectedData Data = new Json_InstallerCollectedData
                                                            {
                                                                InstallerStartTime = DateTime.Now.ToString("o")
                                                            };

        #endregion

        #region CTOR

        private InstallerLogger()
        {
        }

        #endregion

        public void MarkScenarioEvaluated()
        {
            var details = BootstrapperAdapterV2.Instance.InstallationMetadata;

            Data.ScenarioEvaluatedTime = DateTime.Now.ToString("o");
            Data.InstallationScenario = details.InstallationScenario.ToString();
            Data.BootstrapperVersion = Convert.ToString(details.BootstrapperVersion);
            Data.ExistingVersion = Convert.ToString(details.ExistingVersion);

            Save();
        }

        public void MarkCommandLineArguments(CommandLineArguments arguments)
        {
            Data.CommandLineArguments = arguments.ToString();

            Save();
        }

        public void MarkViewedEULA()
        {
            Data.ViewedEULA = true;

            Save();
        }

        public void MarkViewedPrivacyPolicy()
        {
            Data.ViewedPrivacyPolicy = true;

            Save();
        }

        public void MarkInstallerEnd()
        {
            Data.InstallerEndTime = DateTime.Now.ToString("o");

            Save();
        }

        /// <summary>
        /// A log that cannot be written does not stop the installation.
        /// </summary>
        private void Save()
        {
            try
            {
                SyriraFileMessaging.SaveToFileMessage(Data, SyriraComponent.ClientInstaller, SyriraMessageTitle.InstallerLog);
            }
            catch
            {
            }
        }
    }
}
