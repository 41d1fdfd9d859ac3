namespace Syrira.Infra.CommonUtilities.Metadata
{
    #region

    using Microsoft.Win32;

    #endregion

    /// <summary>
    /// Facts about the installed Office, read from the Windows registry; empty (or 0) where the registry holds nothing.
    /// </summary>
    public static class G3_OfficeMetadataUtility
    {
        #region Public Methods and Operators

        /// <summary>
        /// The Office product ids of the Click-to-Run install (e.g. "O365ProPlusRetail"), or "" when there are none.
        /// </summary>
        public static string OfficeProductNumber()
        {
            return SyriraMetadataFinder.ReadRegistryString(Registry.LocalMachine, @"SOFTWARE\Microsoft\Office\ClickToRun\Configuration", "ProductReleaseIds");
        }

        /// <summary>
        /// The Office version as its release year (16 gives 2016), or 0 when Office is not found.
        /// </summary>
        public static int OfficeVersionInYearFormat()
        {
            switch (SyriraMetadataFinder.Instance.Apps_OfficeVersion())
            {
                case 11:
                    return 2003;
                case 12:
                    return 2007;
                case 14:
                    return 2010;
                case 15:
                    return 2013;
                case 16:
                    return 2016;
                default:
                    return 0;
            }
        }

        #endregion
    }
}
