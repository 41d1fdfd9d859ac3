// Stand-in for the Syrira Central Service (a separate program of the product, not among the files): the
// ICentralPeripheralsWcf service that AdapterPeripheralsWcfClient calls. It keeps what it is given, in memory,
// and saves the configuration blocks to its data folder (when it has one). Each run starts as a new installation
// of the service: the blocks file it finds at its start is the user's saved configuration, which
// Config_RestoreUserConfig brings back, as after an upgrade; only the user (and so the user's ID) carries over.
namespace Syrira.Stubs.Servers.CentralService
{
    #region

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using Syrira.Adapter.CentralWcfConnector.CentralPeripheralsWcfRef;
    using Syrira.Data.ConfigurationDB;
    using Syrira.Data.UserDB;
    using Syrira.Infra.CommonExtensions;
    using Syrira.Model.ExperienceDataTypes.Generation3.Experience;
    using Syrira.Model.ExperienceDataTypes.Generation3.User;

    #endregion

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class CentralPeripheralsService : ICentralPeripheralsWcf
    {
        #region Constants

        /// <summary>
        /// Content type of the uninstallation report (the installer's G3 reports use 10 and 15).
        /// </summary>
        public const int G4_Uninstallation_ContentID = 16;

        /// <summary>
        /// Learning time of one fed document.
        /// </summary>
        public const int SecondsToLearnOneDocument = 20;

        private const string ConfigurationFileName = "CentralConfiguration.json";

        #endregion

        #region Fields

        private readonly object mSync = new object();

        private readonly string mDataFolder;

        private readonly string mSavedConfiguration;

        private ConfigurationBlocks mBlocks = new ConfigurationBlocks();

        private readonly List<PeripheralsStatisticsEntry> mPendingStatistics = new List<PeripheralsStatisticsEntry>();

        private readonly List<PeripheralsStatisticsEntry> mStatistics = new List<PeripheralsStatisticsEntry>();

        private bool mStatisticsChanged;

        private PeripheralsProgressResponse mProgress = new PeripheralsProgressResponse();

        #endregion

        #region Constructors and Destructors

        /// <param name="dataFolder">Where the configuration blocks are saved; null keeps them in memory only.</param>
        public CentralPeripheralsService(string dataFolder = null)
        {
            mDataFolder = dataFolder;
            var path = ConfigurationFilePath();
            if (path != null && File.Exists(path))
            {
                mSavedConfiguration = File.ReadAllText(path);
                mBlocks.User = mSavedConfiguration.JsonDeserialize<ConfigurationBlocks>().User;
                mBlocks.FillMissing();
            }

            FedDocuments = new List<FedDocument>();
            AdapterErrors = new List<KeyValuePair<string, string>>();
        }

        #endregion

        #region What the service was given (read by tests and examples)

        public List<FedDocument> FedDocuments { get; private set; }

        public List<KeyValuePair<string, string>> AdapterErrors { get; private set; }

        public int? ActiveAdapter { get; private set; }

        public DateTime? LatestUserActivity { get; private set; }

        #endregion

        #region What the adapters report besides the contract

        /// <summary>
        /// An adapter's usage report; it is published by the next statistics update.
        /// </summary>
        public void ReportStatistics(PeripheralsStatisticsEntry entry)
        {
            lock (mSync)
            {
                mPendingStatistics.Add(entry);
            }
        }

        /// <summary>
        /// The user typed in the adapter's host application at the given time.
        /// </summary>
        public void ReportUserActivity(int adapter, DateTime when)
        {
            lock (mSync)
            {
                ActiveAdapter = adapter;
                LatestUserActivity = when;
            }
        }

        #endregion

        #region Configuration

        public V2_Configuration_Master GetMasterConfiguration()
        {
            lock (mSync) return mBlocks.Master;
        }

        public void SetMasterConfiguration(V2_Configuration_Master configuration)
        {
            Keep(b => b.Master = configuration);
        }

        public V2_Configuration_Interface GetInterfaceConfig()
        {
            lock (mSync) return mBlocks.Interface;
        }

        public void SetInterfaceConfig(V2_Configuration_Interface configuration)
        {
            Keep(b => b.Interface = configuration);
        }

        public V2_Configuration_PredictionProfile GetPredictionProfile()
        {
            lock (mSync) return mBlocks.PredictionProfile;
        }

        public void SetPredictionProfile(V2_Configuration_PredictionProfile configuration)
        {
            Keep(b => b.PredictionProfile = configuration);
        }

        public User_Main GetUserEntry()
        {
            lock (mSync) return mBlocks.User;
        }

        public void SetUserEntry(User_Main user)
        {
            Keep(b => b.User = user);
        }

        public V2_Configuration_Version GetVersionInformation()
        {
            lock (mSync) return mBlocks.Version;
        }

        public void SetVersionInformation(V2_Configuration_Version configuration)
        {
            Keep(b => b.Version = configuration);
        }

        public V2_Configuration_Anywhere GetAnywhereConfiguration()
        {
            lock (mSync) return mBlocks.Anywhere;
        }

        public void SetAnywhereConfiguration(V2_Configuration_Anywhere configuration)
        {
            Keep(b => b.Anywhere = configuration);
        }

        public V2_Configuration_Invites GetInvitesConfiguration()
        {
            lock (mSync) return mBlocks.Invites;
        }

        public void SetInvitesConfiguration(V2_Configuration_Invites configuration)
        {
            Keep(b => b.Invites = configuration);
        }

        /// <summary>
        /// Loads the blocks that an earlier run saved in the data folder, as found at this run's start; without
        /// them nothing changes.
        /// </summary>
        public void Config_RestoreUserConfig()
        {
            lock (mSync)
            {
                if (mSavedConfiguration != null)
                {
                    mBlocks = mSavedConfiguration.JsonDeserialize<ConfigurationBlocks>() ?? mBlocks;
                    mBlocks.FillMissing();
                }
            }
        }

        #endregion

        #region Data

        public int? Data_CurrentlyActiveAdapter()
        {
            lock (mSync) return ActiveAdapter;
        }

        public DateTime? Data_UserLatestActivity()
        {
            lock (mSync) return LatestUserActivity;
        }

        /// <summary>
        /// The published entries; Changes is true once after each update that published new ones.
        /// </summary>
        public PeripheralsStatisticsResponse Data_GetStatistics()
        {
            lock (mSync)
            {
                var response = new PeripheralsStatisticsResponse { Changes = mStatisticsChanged, Entries = mStatistics.ToArray() };
                mStatisticsChanged = false;
                return response;
            }
        }

        /// <summary>
        /// The stand-in has no prediction model to link categories: none.
        /// </summary>
        public string Data_TopLinkedCategories()
        {
            return null;
        }

        #endregion

        #region Services

        public void Services_RequestOnDemandStatisticsUpdate()
        {
            lock (mSync)
            {
                if (mPendingStatistics.Count == 0)
                {
                    return;
                }

                mStatistics.AddRange(mPendingStatistics);
                mPendingStatistics.Clear();
                mStatisticsChanged = true;
            }
        }

        /// <summary>
        /// The base of the uninstallation report: the user it belongs to; the Control Center fills the payload.
        /// </summary>
        public string Services_CreateUninstallBaseAsJson()
        {
            lock (mSync)
            {
                return new Experience_G4_Uninstallation
                           {
                               Metadata = new Experience_Metadata { UserGuid = mBlocks.User.UserGuid, ExperienceContentTypeID = G4_Uninstallation_ContentID },
                               Uninstallation = new G4_Uninstallation()
                           }.JsonSerialize();
            }
        }

        public string Services_DetectDominatingLanguage(string[] texts)
        {
            return LanguageDetector.DetectDominatingLanguage(texts);
        }

        public void Services_FeedDocumentToStore(string language3Iso, int adapter, string documentPath, string documentContent, int dataType, DateTime lastEdited)
        {
            lock (mSync)
            {
                FedDocuments.Add(new FedDocument
                                     {
                                         Language3Iso = language3Iso,
                                         Adapter = adapter,
                                         DocumentPath = documentPath,
                                         DocumentContent = documentContent,
                                         DataType = dataType,
                                         LastEdited = lastEdited
                                     });
            }
        }

        /// <summary>
        /// The stand-in keeps no corpus to sync.
        /// </summary>
        public void Services_SyncCorpusWithLanguageSettings(bool force)
        {
        }

        /// <summary>
        /// Seconds still needed for the documents of the adapter that were counted but not yet fed.
        /// </summary>
        public int Services_TimeLeftToFeedRemainingDocuments(int adapter, int previouslyLearnt)
        {
            lock (mSync)
            {
                int fed = FedDocuments.Count(d => d.Adapter == adapter);
                return Math.Max(0, previouslyLearnt - fed) * SecondsToLearnOneDocument;
            }
        }

        #endregion

        #region Progress and reporting

        public PeripheralsProgressResponse GetProgress()
        {
            lock (mSync) return mProgress;
        }

        public void SetProgress(string label, int current, int max)
        {
            lock (mSync) mProgress = new PeripheralsProgressResponse { ProgressLabelString = label, CurrentlyProcessedItems = current, TotalItemsToProcess = max };
        }

        public void StopProgress()
        {
            lock (mSync) mProgress = new PeripheralsProgressResponse();
        }

        public void Reporting_ReportAdapterError(string errorKey, string details)
        {
            lock (mSync) AdapterErrors.Add(new KeyValuePair<string, string>(errorKey, details));
        }

        #endregion

        #region Methods

        private void Keep(Action<ConfigurationBlocks> set)
        {
            lock (mSync)
            {
                set(mBlocks);
                mBlocks.FillMissing();

                // The installation is new once its first installation date is stamped: its user gets an ID.
                if (mBlocks.User.UserGuid == Guid.Empty && mBlocks.Master.Meta_FirstTimeInstallationDate.IsAValidDateTime())
                {
                    mBlocks.User.UserGuid = Guid.NewGuid();
                }

                var path = ConfigurationFilePath();
                if (path != null)
                {
                    Directory.CreateDirectory(mDataFolder);
                    File.WriteAllText(path, mBlocks.JsonSerialize());
                }
            }
        }

        private string ConfigurationFilePath()
        {
            return mDataFolder == null ? null : Path.Combine(mDataFolder, ConfigurationFileName);
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// The configuration database: one row per block, created empty as on a fresh installation.
        /// </summary>
        public class ConfigurationBlocks
        {
            public ConfigurationBlocks()
            {
                FillMissing();
            }

            public V2_Configuration_Master Master { get; set; }

            public V2_Configuration_Interface Interface { get; set; }

            public V2_Configuration_PredictionProfile PredictionProfile { get; set; }

            public User_Main User { get; set; }

            public V2_Configuration_Version Version { get; set; }

            public V2_Configuration_Anywhere Anywhere { get; set; }

            public V2_Configuration_Invites Invites { get; set; }

            internal void FillMissing()
            {
                Master = Master ?? new V2_Configuration_Master();
                Interface = Interface ?? new V2_Configuration_Interface();
                PredictionProfile = PredictionProfile ?? new V2_Configuration_PredictionProfile();
                User = User ?? new User_Main();
                Version = Version ?? new V2_Configuration_Version();
                Anywhere = Anywhere ?? new V2_Configuration_Anywhere();
                Invites = Invites ?? new V2_Configuration_Invites();
            }
        }

        public class FedDocument
        {
            public string Language3Iso { get; set; }

            public int Adapter { get; set; }

            public string DocumentPath { get; set; }

            public string DocumentContent { get; set; }

            public int DataType { get; set; }

            public DateTime LastEdited { get; set; }
        }

        #endregion
    }
}
