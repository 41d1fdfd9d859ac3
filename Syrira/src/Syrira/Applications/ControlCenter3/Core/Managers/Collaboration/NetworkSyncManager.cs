using System;
using System.IO;
using Syrira.Infra.CommonExtensions;
using Syrira.Model.Semantix.IO;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Collaboration
{
    /// <summary>
    /// Brings the business network's collaboration files (the network folder given to
    /// CollaborationDirectoryServices.Initialize) to the local collaboration folder.
    /// </summary>
    public class NetworkSyncManager
    {
        #region Constructors

        public static volatile NetworkSyncManager Instance = new NetworkSyncManager();

        private NetworkSyncManager()
        {
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Raised after a sync has brought files from the network folder.
        /// </summary>
        public event Action OnSyncCompleted = delegate { };

        #endregion Events

        #region Licence

        /// <summary>
        /// Copies the network's licence file over the local one, where LicensingManager reads it. Without a network
        /// folder, or without a licence file in it, the local file is left as it is.
        /// </summary>
        public void SyncLicenseInformation(NetworkRequestMode mode)
        {
            var directories = CollaborationDirectoryServices.Instance;
            if (directories.NetworkPath.IsNullOrEmpty()) return;

            var networkLicense = directories.Network_LicenseFullPath();
            if (!networkLicense.IsFileExists()) return;

            File.Copy(networkLicense, directories.Local_LicenseFullPath(), true);
            OnSyncCompleted();
        }

        #endregion Licence
    }
}
