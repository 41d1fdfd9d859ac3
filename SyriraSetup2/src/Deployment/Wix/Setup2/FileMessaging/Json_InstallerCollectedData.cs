namespace Syrira.Deployment.Wix.Setup2.FileMessaging
{
    /// <summary>
    /// What the installer saw during one run, saved as the installer's file message.
    /// </summary>
    public class Json_InstallerCollectedData
    {
        public string InstallerStartTime { get; set; }

        public string ScenarioEvaluatedTime { get; set; }

        public string InstallationScenario { get; set; }

        public string BootstrapperVersion { get; set; }

        public string ExistingVersion { get; set; }

        public string CommandLineArguments { get; set; }

        public bool ViewedEULA { get; set; }

        public bool ViewedPrivacyPolicy { get; set; }

        public string InstallerEndTime { get; set; }
    }
}
