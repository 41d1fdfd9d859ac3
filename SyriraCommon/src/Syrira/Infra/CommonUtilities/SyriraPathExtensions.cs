namespace Syrira.Infra.CommonUtilities
{
    #region

    using System;
    using System.IO;
    using Microsoft.Win32;

    #endregion

    /// <summary>
    /// The product's data folders on this machine. The root is the data dir the installer writes to
    /// HKLM\SOFTWARE\Syrira\SyriraDatadir, or &lt;CommonApplicationData&gt;\Syrira\Database when it is not set.
    /// </summary>
    public static class SyriraPathExtensions
    {
        #region Public Methods and Operators

        public static string Collaboration_BaseDirectory()
        {
            return Path.Combine(Databases_BaseDirectory(), "Collaboration");
        }

        public static string Databases_BaseDirectory()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Syrira"))
            {
                var dataDir = key == null ? null : key.GetValue("SyriraDatadir") as string;
                if (!string.IsNullOrEmpty(dataDir))
                {
                    return dataDir;
                }
            }

            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Syrira", "Database");
        }

        public static string PersonalCustomCategories_BaseDirectory()
        {
            return Path.Combine(Databases_BaseDirectory(), "Categories");
        }

        public static string SignalFiles_BaseDirectory()
        {
            return Path.Combine(Databases_BaseDirectory(), "Signals");
        }

        #endregion
    }
}
