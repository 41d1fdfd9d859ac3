using System;
using System.IO;

namespace Syrira.Applications.ControlCenter3.Core.Managers.FileSystem
{
    /// <summary>
    /// The folders the Control Center writes to.
    /// </summary>
    public class ControlCenterFileSystemManager
    {
        public static volatile ControlCenterFileSystemManager Instance = new ControlCenterFileSystemManager();

        private readonly string mSessionId = Guid.NewGuid().ToString("N");

        private ControlCenterFileSystemManager()
        {
        }

        /// <summary>
        /// A folder under the user's temp folder, one per run of the Control Center; created when
        /// missing.
        /// </summary>
        public string GetSessionFolderForDownloads()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Syrira.ControlCenter", "Downloads", mSessionId);
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
