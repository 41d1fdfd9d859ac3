namespace Syrira.Adapter.CentralWcfConnector.CentralPeripheralsWcfRef
{
    #region

    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using Syrira.Data.ConfigurationDB;
    using Syrira.Data.UserDB;

    #endregion

    /// <summary>
    /// The Central Service's contract for the adapters and the Control Center ("peripherals"): the
    /// configuration blocks, the usage data, the learning services, the shared progress bar and error reports.
    /// </summary>
    [ServiceContract(Namespace = "http://syrira/CentralPeripherals", ConfigurationName = "CentralPeripheralsWcfRef.ICentralPeripheralsWcf")]
    public interface ICentralPeripheralsWcf
    {
        #region Configuration

        [OperationContract]
        V2_Configuration_Master GetMasterConfiguration();

        [OperationContract]
        void SetMasterConfiguration(V2_Configuration_Master configuration);

        [OperationContract]
        V2_Configuration_Interface GetInterfaceConfig();

        [OperationContract]
        void SetInterfaceConfig(V2_Configuration_Interface configuration);

        [OperationContract]
        V2_Configuration_PredictionProfile GetPredictionProfile();

        [OperationContract]
        void SetPredictionProfile(V2_Configuration_PredictionProfile configuration);

        [OperationContract]
        User_Main GetUserEntry();

        [OperationContract]
        void SetUserEntry(User_Main user);

        [OperationContract]
        V2_Configuration_Version GetVersionInformation();

        [OperationContract]
        void SetVersionInformation(V2_Configuration_Version configuration);

        [OperationContract]
        V2_Configuration_Anywhere GetAnywhereConfiguration();

        [OperationContract]
        void SetAnywhereConfiguration(V2_Configuration_Anywhere configuration);

        [OperationContract]
        V2_Configuration_Invites GetInvitesConfiguration();

        [OperationContract]
        void SetInvitesConfiguration(V2_Configuration_Invites configuration);

        [OperationContract]
        void Config_RestoreUserConfig();

        #endregion

        #region Data

        [OperationContract]
        int? Data_CurrentlyActiveAdapter();

        [OperationContract]
        DateTime? Data_UserLatestActivity();

        [OperationContract]
        PeripheralsStatisticsResponse Data_GetStatistics();

        [OperationContract]
        string Data_TopLinkedCategories();

        #endregion

        #region Services

        [OperationContract]
        void Services_RequestOnDemandStatisticsUpdate();

        [OperationContract]
        string Services_CreateUninstallBaseAsJson();

        [OperationContract]
        string Services_DetectDominatingLanguage(string[] texts);

        [OperationContract]
        void Services_FeedDocumentToStore(string language3Iso, int adapter, string documentPath, string documentContent, int dataType, DateTime lastEdited);

        [OperationContract]
        void Services_SyncCorpusWithLanguageSettings(bool force);

        [OperationContract]
        int Services_TimeLeftToFeedRemainingDocuments(int adapter, int previouslyLearnt);

        #endregion

        #region Progress and reporting

        [OperationContract]
        PeripheralsProgressResponse GetProgress();

        [OperationContract]
        void SetProgress(string label, int current, int max);

        [OperationContract]
        void StopProgress();

        [OperationContract]
        void Reporting_ReportAdapterError(string errorKey, string details);

        #endregion
    }

    /// <summary>
    /// One statistics entry: the usage of one adapter in one language, as last updated.
    /// </summary>
    [DataContract(Namespace = "http://syrira/CentralPeripherals")]
    public partial class PeripheralsStatisticsEntry
    {
        [DataMember]
        public int AdapterID { get; set; }

        [DataMember]
        public string Language3Iso { get; set; }

        [DataMember]
        public DateTime LastUpdated { get; set; }

        [DataMember]
        public int ManuallyIncrementalKeystrokes { get; set; }

        [DataMember]
        public int SyriraedIncrementKeystrokes { get; set; }

        [DataMember]
        public int WordsCreated { get; set; }

        [DataMember]
        public double Words_PredictiveSpelling { get; set; }

        [DataMember]
        public double TotalTimeGainedSeconds { get; set; }

        [DataMember]
        public double TotalWorkingSeconds { get; set; }
    }

    /// <summary>
    /// The statistics entries; Changes tells whether they changed since the previous request.
    /// </summary>
    [DataContract(Namespace = "http://syrira/CentralPeripherals")]
    public partial class PeripheralsStatisticsResponse
    {
        [DataMember]
        public bool? Changes { get; set; }

        [DataMember]
        public PeripheralsStatisticsEntry[] Entries { get; set; }
    }

    /// <summary>
    /// The progress shown in the tray; an empty label or no items to process means no progress.
    /// </summary>
    [DataContract(Namespace = "http://syrira/CentralPeripherals")]
    public partial class PeripheralsProgressResponse
    {
        [DataMember]
        public string ProgressLabelString { get; set; }

        [DataMember]
        public int CurrentlyProcessedItems { get; set; }

        [DataMember]
        public int TotalItemsToProcess { get; set; }
    }
}
