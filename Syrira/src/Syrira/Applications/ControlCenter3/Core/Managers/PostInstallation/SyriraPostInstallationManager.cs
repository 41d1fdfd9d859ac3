/*
 * Runs when Control Center starts and, if the product is not yet activated, treats the launch as
 * coming right after an install or upgrade. It then updates stored configuration through the
 * AdapterPeripheralsWcfClient singleton. RestoreAndSyncExternalConfigurationIfNeeded is the entry
 * point: it sets the launch flag, classifies the scenario from the stored user GUID, restores the
 * user config and runs activation on upgrade, stamps dates on the master configuration, then tries
 * an unattended setup inside SafeCodeRunner. That setup reads an init config file and, if the
 * checks pass, writes master, interface and prediction-profile settings before reinitialising and
 * activating. Every configuration change is a fetch, edit locally, then write back round trip.
 */
using System;
using System.Linq;
using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Applications.ControlCenter2.Startup;
using Syrira.Applications.ControlCenter3.Core.Managers.Activation;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.Logging;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation
{
    public class SyriraPostInstallationManager
    {
        /// <summary>
        /// Created once, eagerly, and the constructor is private, so the properties below act as
        /// process-wide state that other code reads through this field.
        /// </summary>
        public static volatile SyriraPostInstallationManager Instance = new SyriraPostInstallationManager();

        /// <summary>
        /// Assigned only in RestoreAndSyncExternalConfigurationIfNeeded and read by
        /// UpdateDatesAndInfoOnMasterConfig, so it must be set before that method runs; until then
        /// it holds the enum's default value.
        /// </summary>
        public PostInstallationScenario LastDetectPostInstallationScenario { get; set; }

        /// <summary>
        /// Becomes true on the first launch that finds no activation and is never set back to false
        /// in this class.
        /// </summary>
        public bool IsControlCenterLaunchedAfterInstallationOrUpgrade { get; set; } = false;

        /// <summary>
        /// Set only as the last step of TryAutoInstallationIfBusinessEdition; an exception thrown
        /// earlier inside SafeCodeRunner leaves it false.
        /// </summary>
        public bool IsControlCenterAutoInitializated { get; set; } = false;

        private SyriraPostInstallationManager()
        {

        }

        public void RestoreAndSyncExternalConfigurationIfNeeded()
        {
            //return if already activated (the database exist and there is supported config so the installation folder can be found successfully)

            //if database version is not relevant, we should consider that as invalid installation and database. should archive the user.config and install new

            //by default if there is an valid installation folder on the user.config it will be used.

            if (SyriraSetupManager.Instance.IsSyriraActivated())
            {
                return;
            }
            else
            {
                // Reached only when not activated, so an already activated install skips scenario
                // detection, date stamping and the unattended setup.
                IsControlCenterLaunchedAfterInstallationOrUpgrade = true;
            }

            //we know it's not an installation with existing installation folder
            //so we will check if it's a first time installation or upgrade

            LastDetectPostInstallationScenario = DetectInstallationScenario();

            // Only an upgrade restores the previous user config and reruns activation; a
            // first-time install goes straight to the date update.
            if (LastDetectPostInstallationScenario == PostInstallationScenario.UpgradedInstallation)
            {
                ControlCenterLoggerExtensions.Info("Framework is ready for installation.");
                AdapterPeripheralsWcfClient.Instance.Config_RestoreUserConfig();
                SyriraSetupManager.Instance.RunPostInstallationActivation();


            }

            //update install and upgrade dates
            UpdateDatesAndInfoOnMasterConfig();

            //auto install only on syrira business edition !
            SafeCodeRunner.Run(TryAutoInstallationIfBusinessEdition);

        }

        private void UpdateDatesAndInfoOnMasterConfig()
        {


            // Edits stay local until SetMasterConfiguration below writes the whole entry back.
            var masterConfigurationEntry = AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration();


            // On a first install both dates get the current local time.
            if (LastDetectPostInstallationScenario == PostInstallationScenario.FirstTimeInstallation)
            {
                masterConfigurationEntry.Meta_FirstTimeInstallationDate = DateTime.Now;

                masterConfigurationEntry.Meta_LastVersionUpgradeDate = DateTime.Now;
            }

            if (LastDetectPostInstallationScenario == PostInstallationScenario.UpgradedInstallation)
            {

                // On upgrade the first-install date is kept, unless IsAValidDateTime rejects it,
                // in which case the current time is used.
                if (!masterConfigurationEntry.Meta_FirstTimeInstallationDate.IsAValidDateTime())
                {
                    masterConfigurationEntry.Meta_FirstTimeInstallationDate = DateTime.Now;
                }


                masterConfigurationEntry.Meta_LastVersionUpgradeDate = DateTime.Now;
            }

            AdapterPeripheralsWcfClient.Instance.SetMasterConfiguration(masterConfigurationEntry);

        }

        /// <summary>
        /// Leaves with only a log line if the edition value is not 3, no init config loads, the
        /// loaded config is null, or the privacy flag is false; nothing has been written by then.
        /// </summary>
        private void TryAutoInstallationIfBusinessEdition()
        {


            var masterConfiguration = AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration();

            if (masterConfiguration.Meta_SyriraEditionType != 3)
            {
                return;
            }

            ControlCenterInitConfig initConfig;

            // A successful TryLoad can still give a null config, which the next check handles.
            if (!ControlCenterInitLoader.Instance.TryLoad(out initConfig))
            {

                ControlCenterLoggerExtensions.Info("There is no BE config file to auto install, no init config is provided.");

                return;
            }


            if (initConfig == null)
            {
                ControlCenterLoggerExtensions.Info("BE config file to auto install is null.");
                return;
            }



            if (!initConfig.AgreeToPrivacyPolicy)
            {
                ControlCenterLoggerExtensions.Info("This BE deployment config requires user to agree to sharing account information by default but did not agreed.");
                return;
            }



            ControlCenterLoggerExtensions.Info($"Auto instal the business edition with privacy policy version {20200406}");


            // The master configuration is fetched again here, and the privacy version written is
            // the same constant shown in the log line above.
            var masterConfig = AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration();
            //Must be agreed from the custom UI
            masterConfig.Meta_LastAgreedPrivacyPolicyVersion = 20200406;
            masterConfig.Meta_IsL4BManagerAccount = initConfig.IsManagerAccount;
            AdapterPeripheralsWcfClient.Instance.SetMasterConfiguration(masterConfig);

            ControlCenterLoggerExtensions.Info($"Will set the configurations according to the business edition install config file, sound: {initConfig.ActivateSoundAssistance}, enter key accept {initConfig.AcceptPredictionsUsingEnterKey}");


            //Sound
            var interfaceConfig = AdapterPeripheralsWcfClient.Instance.GetInterfaceConfig();
            // These flags can only switch settings on; a false value in the init config leaves the
            // current interface setting as it is.
            if (initConfig.ActivateSoundAssistance)
            {
                interfaceConfig.IsSoundAssistanceEnabled = initConfig.ActivateSoundAssistance;
            }
            if (initConfig.AcceptPredictionsUsingEnterKey)
            {
                interfaceConfig.AcceptPredictions_UsingEnterKey = initConfig.AcceptPredictionsUsingEnterKey;
            }
            AdapterPeripheralsWcfClient.Instance.SetInterfaceConfig(interfaceConfig);

            //Category Configs
            if (initConfig.SelectedCategories.SafeAny())
            {

                ControlCenterLoggerExtensions.Info("there are still selected category, will apply the into the prediction profile : " + initConfig.SelectedCategories.JoinByString(","));

                var predictionProfile = AdapterPeripheralsWcfClient.Instance.GetPredictionProfile();
                // The selected categories are stored as a JSON string and replace the profile's
                // previous selection; this is skipped when the list is null or empty.
                predictionProfile.BuiltInCategories_SelectedCategories_ListOfStrings = initConfig.SelectedCategories.JsonSerialize();
                AdapterPeripheralsWcfClient.Instance.SetPredictionProfile(predictionProfile);
            }


            //Then dynamically restart the init process including language specific config
            ConfigManager.Instance.Initialize();
            // Initialize runs after all the configuration writes above, and then activation is
            // called with both arguments null.
            SyriraSetupManager.Instance.ActivateSyrira(null, null);
            IsControlCenterAutoInitializated = true;

        }

        private PostInstallationScenario DetectInstallationScenario()
        {
            var userEntry = AdapterPeripheralsWcfClient.Instance.GetUserEntry();


            // An empty user GUID counts as a first-time install; any other GUID counts as an
            // upgrade.
            if (userEntry.UserGuid == Guid.Empty)
            {
                return PostInstallationScenario.FirstTimeInstallation;
            }
            else
            {
                return PostInstallationScenario.UpgradedInstallation;
            }
        }
    }
}
