namespace Syrira.Deployment.Wix.Setup2.Extensions
{
    /// <summary>
    /// Pairs a header with the uninstallation payload, as Experience_G3_Installation does for
    /// installation reports.
    /// </summary>
    class Experience_G3_Uninstallation
    {
        public static Experience_G3_Uninstallation Create(G3_Uninstallation entry)
        {
            return new Experience_G3_Uninstallation()
            {
                Metadata = ExperienceMetadata.CreateUninstallation(),
                Uninstallation = entry
            };
        }

        public ExperienceMetadata Metadata { get; set; }
        public G3_Uninstallation Uninstallation { get; set; }
    }
}
