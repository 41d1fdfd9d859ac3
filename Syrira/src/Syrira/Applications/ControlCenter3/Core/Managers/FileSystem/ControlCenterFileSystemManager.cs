using System;
using System.IO;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;

namespace Syrira.Applications.ControlCenter3.Core.Managers.FileSystem
{
    /// <summary>
    /// The folders and files the Control Center writes: its own folder under the product's data
    /// dir, per-user application data, and temporary folders.
    /// </summary>
    public class ControlCenterFileSystemManager
    {
        #region Singleton

        public static volatile ControlCenterFileSystemManager Instance = new ControlCenterFileSystemManager();

        #endregion

        #region Settings

        private readonly string mSessionID = Guid.NewGuid().ToString("N");

        #endregion

        #region Init

        private ControlCenterFileSystemManager()
        {
        }

        #endregion

        #region API

        /// <summary>
        /// A new empty folder on each call, so deleting it removes nothing another caller uses.
        /// </summary>
        public string GetTempFolder()
        {
            return TempRoot().AppendPath(Guid.NewGuid().ToString("N")).EnsureDirectory();
        }

        /// <summary>
        /// One folder for all downloads of this run of the Control Center.
        /// </summary>
        public string GetSessionFolderForDownloads()
        {
            return TempRoot().AppendPath("Downloads").AppendPath(mSessionID).EnsureDirectory();
        }

        public string GetWriteableDeepLinkProgressFolderAppDataPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                .AppendPath("Syrira").AppendPath("ControlCenter").AppendPath("DeepLink").EnsureDirectory();
        }

        /// <summary>
        /// The uninstallation report the uninstaller reads, in the Control Center's folder under the
        /// data dir.
        /// </summary>
        public string UninstallFilePath()
        {
            return SyriraPathExtensions.Databases_BaseDirectory().AppendPath("ControlCenter").EnsureDirectory().AppendPath("Uninstallation.dat");
        }

        #endregion

        #region Internal

        private static string TempRoot()
        {
            return Path.GetTempPath().AppendPath("Syrira").AppendPath("ControlCenter");
        }

        #endregion
    }
}
