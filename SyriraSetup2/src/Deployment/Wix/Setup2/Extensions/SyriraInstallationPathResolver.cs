using Syrira.Deployment.Wix.Setup2.Controllers.Install.SmartMigrator;
using Syrira.Deployment.Wix.Setup2.SmartUninstaller.Core;
using Syrira.Infra.CommonExtensions;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Text;

namespace Syrira.Deployment.Wix.Setup2.Extensions
{
    /// <summary>
    /// Locates the product's user-data folders on this machine.
    /// </summary>
    class SyriraInstallationPathResolver
    {
        internal static volatile SyriraInstallationPathResolver Instance = new SyriraInstallationPathResolver();

        const string Syrira_Token = "Syrira";
        const string Database_Token = "Database";


        private SyriraInstallationPathResolver()
        {

        }


        /// <summary>
        /// Used for generating the database path in the installation phase.
        /// </summary>
        internal string GetMasterFolderForUserDataWithoutSyriraToken()
        {
            //The machine-level path is used as the master one, since this is what is written in the registry
            var registryPath=GetSyriraDataDirPathFromRegistry();

            // With default settings CommonApplicationData is C:\ProgramData, which gives
            // C:\ProgramData\Syrira\Database as the expected database path.
            var masterSystemPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            var currentInstallationDatabasePath = masterSystemPath.AppendPath(Syrira_Token).AppendPath(Database_Token);

            // The comparison ignores case. A differing registry path is handed to the migration
            // manager with the expected path as its target. The caller still gets the
            // machine-level root.
            if (!registryPath.IgnoreCaseEquals(currentInstallationDatabasePath))
            {
                SmartMigrationManager.Instance.MarkForMigration(registryPath,currentInstallationDatabasePath);
            }

            return masterSystemPath;
        }

        /// <summary>
        /// Candidate folders for removal: the registry data dir plus the Syrira folder under
        /// roaming, local and machine-wide application data. Duplicate entries are dropped.
        /// </summary>
        internal List<String> GetAllPossibleFoldersForUserDataRemoval()
        {
            return new List<string>()
            {
                GetSyriraDataDirPathFromRegistry(),

                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).AppendPath(Syrira_Token),
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).AppendPath(Syrira_Token),
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).AppendPath(Syrira_Token)

            }.DistinctSubset(v => v);
        }

        /// <summary>
        /// Returns null, never an empty string, when the value is missing or blank, or when the
        /// read throws.
        /// </summary>
        internal String GetSyriraDataDirPathFromRegistry()
        {
            try
            {
                var value = SyriraFlexibleRegistryServices.Instance.GetString(RegistryHive.LocalMachine,
                    @"SOFTWARE\SyriRa",
                    "SyriraDatadir");

                if (value.IsNullOrEmpty())
                {
                    return null;
                }

                return value;
            }
            catch
            {
                return null;
            }
        }



    }
}
