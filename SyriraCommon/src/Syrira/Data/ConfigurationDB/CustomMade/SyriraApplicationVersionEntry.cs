namespace Syrira.Data.ConfigurationDB.CustomMade
{
    /// <summary>
    /// The newest released version and its installers, as the update service publishes it (JSON).
    /// </summary>
    public class SyriraApplicationVersionEntry
    {
        #region Public Properties

        public double Version { get; set; }

        public string UniversalInstallerUrl { get; set; }

        public string X86InstallerUrl { get; set; }

        public string X64InstallerUrl { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// True when the entry names no version or no installer at all.
        /// </summary>
        public bool IsEmpty()
        {
            return Version <= 0
                   || (string.IsNullOrEmpty(UniversalInstallerUrl) && string.IsNullOrEmpty(X86InstallerUrl) && string.IsNullOrEmpty(X64InstallerUrl));
        }

        #endregion
    }
}
