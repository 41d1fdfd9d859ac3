using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Activation
{
    /// <summary>
    /// The setup of this installation: whether it is done, and bringing the licence state in after an upgrade or a
    /// business auto-installation.
    /// </summary>
    public class SyriraSetupManager
    {
        #region Constructors

        public static volatile SyriraSetupManager Instance = new SyriraSetupManager();

        private SyriraSetupManager()
        {
        }

        #endregion Constructors

        #region Activation

        /// <summary>
        /// Done once the Master configuration kept by the Central Service carries the first installation date,
        /// which the post-installation run stamps.
        /// </summary>
        public bool IsSyriraActivated()
        {
            var master = AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration();
            return master != null && master.Meta_FirstTimeInstallationDate.IsAValidDateTime();
        }

        /// <summary>
        /// After an upgrade has restored the user's configuration: loads it and resolves the licence from it (trial
        /// start, imported licence, perpetual mode).
        /// </summary>
        public void RunPostInstallationActivation()
        {
            ConfigManager.Instance.Initialize();
            SyriraLicensingManager.Instance.Sync();
        }

        /// <summary>
        /// Stores the activation code and the licence file's text given (null keeps the stored ones) and resolves
        /// the licence; an imported licence counts only when it matches the activation code.
        /// </summary>
        public void ActivateSyrira(string activationCode, string rawLicenseData)
        {
            var master = ConfigManager.Instance.Master;
            if (activationCode != null) master.License_ActivationCode = activationCode;
            if (rawLicenseData != null) master.License_RawImportedLicenseData = rawLicenseData;
            ConfigManager.Instance.UpdateMaster(master, false);

            SyriraLicensingManager.Instance.Sync();
        }

        #endregion Activation
    }
}
