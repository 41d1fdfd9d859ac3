/*
 * Acts as a singleton front over the license activation service: it checks connectivity, looks up
 * blacklisting, and registers or removes activations for this machine. Both activation paths
 * follow the same steps. Each derives a license ID, from the license GUID or from a perpetual key,
 * and gets the machine ID. It then asks the service whether this machine may be activated, and
 * only after that sends a record with version details and hardware metadata. Methods that take
 * input return false on null or empty input before contacting the activation client.
 */
namespace Syrira.Model.ExperienceModel.LAM.Manager
{
    using System;
    using System.Runtime.Serialization.Json;

    using Syrira.Infra.CommonExtensions;
    using Syrira.Applications.ControlCenter3.Core.LMSRef;
    using Syrira.Infra.CommonUtilities.Metadata;
    using Syrira.Applications.ControlCenter3.Core.Utilities;
    using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
    using Syrira.Data.ConfigurationDB.CustomMade;
    using Syrira.Corpus.Common.Collaboration;

    public sealed class LicenseActivationManager
    {
        /// <summary>
        /// The shared instance is created at type initialization; the constructor is private, so
        /// the class never creates another.
        /// </summary>
        public static volatile LicenseActivationManager Instance = new LicenseActivationManager();

        #region Constructor

        private LicenseActivationManager()
        {

        }

        #endregion

        #region Internet Connection Availability Part

        /// <summary>
        /// Delegates to the update-service probe, which is separate from reaching the activation
        /// service itself.
        /// </summary>
        public bool IsInternetConnectionAvailable()
        {
            return LAM_Extensions.IsInternetConnectionAvailable();
        }

        public bool IsActivationServiceReachable()
        {
            return ActivationClient.Instance.Ping();
        }

        #endregion

        /// <summary>
        /// An empty key counts as not blacklisted. Otherwise the key is converted to the same
        /// hashed ID form used for perpetual activation before the lookup.
        /// </summary>
        public bool IsLicenseBlacklisted(string key)
        {
            if (key.IsNullOrEmpty())
                return false;

            string licenseID = key.ToLicenseID();

            return ActivationClient.Instance.IsBlacklisted(licenseID);
        }

        /// <summary>
        /// Uses the GUID-derived ID, so licenses and perpetual keys are looked up by different ID
        /// formats.
        /// </summary>
        public bool IsLicenseBlacklisted(SyriraLicense license)
        {
            if (license == null || license.LicenseGuid.IsGuidNullOrEmpty())
                return false;

            string licenseID = license.LicenseGuid.ToLicenseID();

            return ActivationClient.Instance.IsBlacklisted(licenseID);
        }

        /// <summary>
        /// Returns false at the first failed precondition: no license or GUID, no machine ID, an
        /// empty derived ID, or the service refusing this machine. Only after all of these pass is
        /// the record built and sent, and the service's answer is returned.
        /// </summary>
        public bool PerformActivation(SyriraLicense license)
        {
            if (license == null)
                return false;

            if (license.LicenseGuid.IsGuidNullOrEmpty())
                return false;

            var machineID = MachineIDGenerator.Instance.EvaluateMachineID();

            if (machineID.IsNullOrEmpty())
                return false;

            var licenseID = license.LicenseGuid.ToLicenseID();

            if (licenseID.IsNullOrEmpty())
                return false;

            if (!ActivationClient.Instance.CanActivateMachine(machineID, licenseID))
                return false;


            // The issue and end dates come from the license. The first activation and last update
            // dates both take the current local time, and the update count starts at zero. Each
            // hardware field is gathered through SafeCodeRunner, and string results pass through
            // EmptyStringInCaseOfNull.
            LMS_Activation activation = new LMS_Activation()
            {
                LicenseID = licenseID, 
                MachineID = machineID, 
                IsLicenseActivated = true, 
                IsPerpetualLicense = false,
                SyriraEdition = (byte)ConfigManager.Instance.Edition,
                SyriraVersionNumber = ConfigManager.Instance.Version.Syrira_VersionNumber,
                SyriraBuildNumber = ConfigManager.Instance.Version.Syrira_BuildNumber,
                LicenseIssuedDate = license.IssuedOn, 
                LicenseEndDate = license.Expiration, 
                LastActivationUpdateDate = DateTime.Now,
                FirstActivationDate = DateTime.Now,
                NumberOfUpdates = 0,

                PC_CPU_Model = SafeCodeRunner.Run<string>(() => SyriraMetadataFinder.Instance.Hardware_CPU_Model()).EmptyStringInCaseOfNull(),
                PC_DesktopMachineType = SafeCodeRunner.Run<byte>(() => (byte)SyriraMetadataFinder.Instance.DetectDesktopMachineType()),
                PC_UserLanguages3Iso = SafeCodeRunner.Run<string>(() => SyriraMetadataFinder.Instance.Apps_WindowsInputLanugages3Iso().JsonSerialize()).EmptyStringInCaseOfNull(),
                PC_OfficeProductNumber = SafeCodeRunner.Run<string>(() => G3_OfficeMetadataUtility.OfficeProductNumber()).EmptyStringInCaseOfNull(),
                PC_WindowsBuildNumber = SafeCodeRunner.Run<string>(() => Environment.OSVersion.Version.ToString()).EmptyStringInCaseOfNull(),
                PC_VideoProcessor = SafeCodeRunner.Run<string>(() => SyriraMetadataFinder.Instance.Hardware_VideoProcessor()).EmptyStringInCaseOfNull()
            }; 

            return ActivationClient.Instance.ActivateLicense(activation);
        }

        /// <summary>
        /// Follows the same flow as the license overload, but the ID comes from the key's hashed
        /// form and the record is marked perpetual.
        /// </summary>
        public bool PerformActivation(string perpetualKey)
        {
            if (perpetualKey.IsNullOrEmpty())
                return false;

            var machineID = MachineIDGenerator.Instance.EvaluateMachineID();

            if (machineID.IsNullOrEmpty())
                return false;

            var licenseID = perpetualKey.ToLicenseID();

            if (licenseID.IsNullOrEmpty())
                return false;

            if (!ActivationClient.Instance.CanActivateMachine(machineID, licenseID))
                return false;


            // With no license dates to use, the record is issued today and ends at the date
            // returned by Add50Years on today.
            LMS_Activation activation = new LMS_Activation()
            {
                LicenseID = licenseID, 
                MachineID = machineID,
                IsLicenseActivated = true, 
                IsPerpetualLicense = true,
                SyriraEdition = (byte)ConfigManager.Instance.Edition,
                SyriraVersionNumber = ConfigManager.Instance.Version.Syrira_VersionNumber,
                SyriraBuildNumber = ConfigManager.Instance.Version.Syrira_BuildNumber,
                LicenseIssuedDate = DateTime.Today, 
                LicenseEndDate = DateTime.Today.Add50Years(), 
                LastActivationUpdateDate = DateTime.Now,
                FirstActivationDate = DateTime.Now,
                NumberOfUpdates = 0,

                PC_CPU_Model = SafeCodeRunner.Run<string>(() => SyriraMetadataFinder.Instance.Hardware_CPU_Model()).EmptyStringInCaseOfNull(),
                PC_DesktopMachineType = SafeCodeRunner.Run<byte>(() => (byte)SyriraMetadataFinder.Instance.DetectDesktopMachineType()),
                PC_UserLanguages3Iso = SafeCodeRunner.Run<string>(() => SyriraMetadataFinder.Instance.Apps_WindowsInputLanugages3Iso().JsonSerialize()).EmptyStringInCaseOfNull(),
                PC_OfficeProductNumber = SafeCodeRunner.Run<string>(() => G3_OfficeMetadataUtility.OfficeProductNumber()).EmptyStringInCaseOfNull(),
                PC_WindowsBuildNumber = SafeCodeRunner.Run<string>(() => Environment.OSVersion.Version.ToString()).EmptyStringInCaseOfNull(),
                PC_VideoProcessor = SafeCodeRunner.Run<string>(() => SyriraMetadataFinder.Instance.Hardware_VideoProcessor()).EmptyStringInCaseOfNull()
            };

            return ActivationClient.Instance.ActivateLicense(activation);
        }

        /// <summary>
        /// Takes an ID already in derived form and passes it unchanged, unlike the blacklist
        /// overloads, which derive it. The machine ID is evaluated before the empty-ID check.
        /// </summary>
        public bool RemoveSyriraActivationFromThisMachine(string licenseID)
        {
            var machineID = MachineIDGenerator.Instance.EvaluateMachineID();

            if (machineID.IsNullOrEmpty())
                return false;

            if (licenseID.IsNullOrEmpty())
                return false;

            return ActivationClient.Instance.RemoveActivation(machineID, licenseID);
        }
    }
}
