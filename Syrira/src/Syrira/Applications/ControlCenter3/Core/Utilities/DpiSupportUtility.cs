using System;
using Syrira.Infra.CommonUtilities.Metadata;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    /// <summary>
    /// Tells whether Windows and the Office hosts draw each monitor at its own scaling factor.
    /// </summary>
    public static class DpiSupportUtility
    {
        /// <summary>
        /// Per-monitor scaling came with Windows 8.1 (NT 6.3).
        /// </summary>
        public static bool IsWindowsVersionSupportsDpiScaling()
        {
            var os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT && os.Version >= new Version(6, 3);
        }

        /// <summary>
        /// Office draws per monitor from its 2016 version on; an unknown version counts as not
        /// supporting it.
        /// </summary>
        public static bool AllOfficeAdaptersSupportScaling()
        {
            return G3_OfficeMetadataUtility.OfficeVersionInYearFormat() >= 2016;
        }
    }
}
