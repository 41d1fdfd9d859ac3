namespace Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query
{
    /// <summary>
    /// What the rest of the Control Center asks about the licence. Every call goes to ConfigurableLicenseManager,
    /// the manager that resolves trial, imported licence and perpetual mode alike and adds the invite days that the
    /// invite sync re-syncs for.
    /// </summary>
    public class SyriraLicensingManager
    {
        #region Constructors

        public static volatile SyriraLicensingManager Instance = new SyriraLicensingManager();

        private readonly ILicensingManager manager = ConfigurableLicenseManager.Instance;

        private SyriraLicensingManager()
        {
        }

        #endregion Constructors

        #region Licence

        public void Sync()
        {
            manager.Sync();
        }

        public bool IsInTrialMode()
        {
            return manager.IsInTrialMode();
        }

        public bool IsPerpetualLicense()
        {
            return manager.IsPerpetualLicense();
        }

        public int DaysRemaining()
        {
            return manager.DaysRemaining();
        }

        #endregion Licence
    }
}
