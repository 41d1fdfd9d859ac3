namespace Syrira.Model.ExperienceDataTypes.Generation3.User
{
    #region

    using Syrira.Model.ExperienceDataTypes.Generation3.Experience;

    #endregion

    /// <summary>
    /// The uninstallation report: the Central Service builds its base, the Control Center completes it
    /// and writes it for the uninstaller, which sends it.
    /// </summary>
    public class Experience_G4_Uninstallation
    {
        #region Public Properties

        public Experience_Metadata Metadata { get; set; }

        public G4_Uninstallation Uninstallation { get; set; }

        #endregion
    }

    /// <summary>
    /// Payload of the uninstallation report. Fields ending in _Json hold JSON text.
    /// </summary>
    public class G4_Uninstallation
    {
        #region Public Properties

        public int Apps_OfficeVersion { get; set; }

        public string Apps_OfficeProductNumber { get; set; }

        public string Apps_WindowsBuildNumber { get; set; }

        public string Apps_DefaultBrowser { get; set; }

        public string Hardware_PerMonitorDpiScaling { get; set; }

        public int License_DaysLeftForLicenseExpiration { get; set; }

        public bool Usage_IsChromeExtensionInstalled { get; set; }

        public string Usage_InputWindowsLanguagesInstalled { get; set; }

        public string Usage_PerApplicationDeepLinkEntries_DictionaryBetweenStringAndInt_Json { get; set; }

        public string Usage_PerApplicationDeepLinkPerformanceInSeconds_DictionaryBetweenStringAndInt_Json { get; set; }

        public string CheckedReasonsToUninstall_JSON_ListOfStrings { get; set; }

        public string OtherReason { get; set; }

        public string EmailForSupport { get; set; }

        #endregion
    }
}
