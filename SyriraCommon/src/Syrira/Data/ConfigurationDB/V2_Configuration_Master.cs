namespace Syrira.Data.ConfigurationDB
{
    #region

    using System;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// The master configuration block: general switches, installation metadata, licence state and notification settings. Kept by the Central Service.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Syrira.Data.ConfigurationDB")]
    public class V2_Configuration_Master
    {
        #region Public Properties

        [DataMember]
        public bool General_LetSyriraAccessRecentDocumentsAndEmails { get; set; }

        [DataMember]
        public bool General_SendStatisticalAndUsageData { get; set; }

        [DataMember]
        public int Meta_SyriraEditionType { get; set; }

        [DataMember]
        public int Meta_SyriraEditionCustomBrandID { get; set; }

        [DataMember]
        public DateTime Meta_FirstTimeInstallationDate { get; set; }

        [DataMember]
        public DateTime Meta_LastVersionUpgradeDate { get; set; }

        [DataMember]
        public int Meta_LastAgreedPrivacyPolicyVersion { get; set; }

        [DataMember]
        public bool Meta_IsL4BManagerAccount { get; set; }

        [DataMember]
        public int Meta_TutorialCompletionMode { get; set; }

        [DataMember]
        public string License_ActivatedLicenseID { get; set; }

        [DataMember]
        public bool License_IsActivatedInPerpetualMode { get; set; }

        [DataMember]
        public string License_RawImportedLicenseData { get; set; }

        [DataMember]
        public string License_ActivationCode { get; set; }

        [DataMember]
        public DateTime? License_TrialStartTime { get; set; }

        [DataMember]
        public int License_DaysLeftForTrial { get; set; }

        [DataMember]
        public int License_OverlapBetweenTwoPaidLicenses { get; set; }

        [DataMember]
        public bool License_IsCurrentLicenseApprovesSyriraUsage { get; set; }

        [DataMember]
        public bool Notifications_MainSettings_EnableTipsAndFeatureNotifications { get; set; }

        [DataMember]
        public bool Notifications_MainSettings_EnableAchievementNotifications { get; set; }

        [DataMember]
        public bool Notifications_MainSettings_EnableEssentialSystemNotifications { get; set; }

        #endregion
    }
}
