using System;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Collaboration
{
    /// <summary>
    /// Syncs the business collaboration folder; OnSyncCompleted is raised after each sync.
    /// </summary>
    public class NetworkSyncManager
    {
        #region Singleton

        public static volatile NetworkSyncManager Instance = new NetworkSyncManager();

        private NetworkSyncManager()
        {
        }

        #endregion

        #region Events

        public event Action OnSyncCompleted = delegate { };

        #endregion
    }
}
