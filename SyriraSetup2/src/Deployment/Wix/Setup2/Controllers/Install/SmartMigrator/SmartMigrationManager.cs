using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Infra.PortableLibrary.CoreExtensions;

namespace Syrira.Deployment.Wix.Setup2.Controllers.Install.SmartMigrator
{
    /// <summary>
    /// Remembers that the user data lives elsewhere than where this installation expects it.
    /// </summary>
    public class SmartMigrationManager
    {
        #region Properties

        public static volatile SmartMigrationManager Instance = new SmartMigrationManager();

        public bool IsMarkedForMigration { get; private set; }

        public string MigrateFrom { get; private set; }

        public string MigrateTo { get; private set; }

        #endregion

        #region CTOR

        private SmartMigrationManager()
        {
        }

        #endregion

        public void MarkForMigration(string from, string to)
        {
            IsMarkedForMigration = true;
            MigrateFrom = from;
            MigrateTo = to;

            "SmartMigrationManager: Marked For Migration From [{0}] To [{1}]".SafeFormat(from, to).WixLogInfo();
        }
    }
}
