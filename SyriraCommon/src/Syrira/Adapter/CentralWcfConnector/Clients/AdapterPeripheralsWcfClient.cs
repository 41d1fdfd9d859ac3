namespace Syrira.Adapter.CentralWcfConnector.Clients
{
    #region

    using System;
    using System.Configuration;
    using System.ServiceModel;
    using Syrira.Adapter.CentralWcfConnector.CentralPeripheralsWcfRef;
    using Syrira.Data.ConfigurationDB;
    using Syrira.Data.UserDB;

    #endregion

    /// <summary>
    /// The one client of the local Central Service (<see cref="ICentralPeripheralsWcf"/>, BasicHttpBinding).
    /// Its address is the appSettings value <see cref="ServiceAddressSettingKey"/>, else
    /// <see cref="DefaultServiceAddress"/>; <see cref="ServiceAddress"/> may be set before the first call.
    /// A call that cannot reach the service returns the default value (null for the blocks) and drops the
    /// channel; the next call opens a new one.
    /// </summary>
    public class AdapterPeripheralsWcfClient
    {
        #region Constants

        public const string DefaultServiceAddress = "http://localhost:8730/Syrira/CentralPeripherals";

        public const string ServiceAddressSettingKey = "CentralPeripheralsServiceAddress";

        #endregion

        #region Static Fields

        public static volatile AdapterPeripheralsWcfClient Instance = new AdapterPeripheralsWcfClient();

        private static string serviceAddress = ConfigurationManager.AppSettings[ServiceAddressSettingKey] ?? DefaultServiceAddress;

        #endregion

        #region Fields

        private readonly object mSync = new object();

        private ChannelFactory<ICentralPeripheralsWcf> mFactory;

        private ICentralPeripheralsWcf mChannel;

        #endregion

        #region Constructors and Destructors

        private AdapterPeripheralsWcfClient()
        {
        }

        #endregion

        #region Public Properties

        public static string ServiceAddress
        {
            get { return serviceAddress; }
            set
            {
                lock (Instance.mSync)
                {
                    serviceAddress = value;
                    Instance.DropChannel();
                }
            }
        }

        /// <summary>
        /// True while the service answers: set by each call that went through, cleared by each that failed.
        /// </summary>
        public bool IsInitialized { get; private set; }

        #endregion

        #region Configuration

        public V2_Configuration_Master GetMasterConfiguration()
        {
            return Call(s => s.GetMasterConfiguration());
        }

        public void SetMasterConfiguration(V2_Configuration_Master configuration)
        {
            Call(s => s.SetMasterConfiguration(configuration));
        }

        public V2_Configuration_Interface GetInterfaceConfig()
        {
            return Call(s => s.GetInterfaceConfig());
        }

        public void SetInterfaceConfig(V2_Configuration_Interface configuration)
        {
            Call(s => s.SetInterfaceConfig(configuration));
        }

        public V2_Configuration_PredictionProfile GetPredictionProfile()
        {
            return Call(s => s.GetPredictionProfile());
        }

        public void SetPredictionProfile(V2_Configuration_PredictionProfile configuration)
        {
            Call(s => s.SetPredictionProfile(configuration));
        }

        public User_Main GetUserEntry()
        {
            return Call(s => s.GetUserEntry());
        }

        public void SetUserEntry(User_Main user)
        {
            Call(s => s.SetUserEntry(user));
        }

        public V2_Configuration_Version GetVersionInformation()
        {
            return Call(s => s.GetVersionInformation());
        }

        public void SetVersionInformation(V2_Configuration_Version configuration)
        {
            Call(s => s.SetVersionInformation(configuration));
        }

        public V2_Configuration_Anywhere GetAnywhereConfiguration()
        {
            return Call(s => s.GetAnywhereConfiguration());
        }

        public void SetAnywhereConfiguration(V2_Configuration_Anywhere configuration)
        {
            Call(s => s.SetAnywhereConfiguration(configuration));
        }

        public V2_Configuration_Invites GetInvitesConfiguration()
        {
            return Call(s => s.GetInvitesConfiguration());
        }

        public void SetInvitesConfiguration(V2_Configuration_Invites configuration)
        {
            Call(s => s.SetInvitesConfiguration(configuration));
        }

        public void Config_RestoreUserConfig()
        {
            Call(s => s.Config_RestoreUserConfig());
        }

        #endregion

        #region Data

        public int? Data_CurrentlyActiveAdapter()
        {
            return Call(s => s.Data_CurrentlyActiveAdapter());
        }

        public DateTime? Data_UserLatestActivity()
        {
            return Call(s => s.Data_UserLatestActivity());
        }

        public PeripheralsStatisticsResponse Data_GetStatistics()
        {
            return Call(s => s.Data_GetStatistics());
        }

        public string Data_TopLinkedCategories()
        {
            return Call(s => s.Data_TopLinkedCategories());
        }

        #endregion

        #region Services

        public void Services_RequestOnDemandStatisticsUpdate()
        {
            Call(s => s.Services_RequestOnDemandStatisticsUpdate());
        }

        public string Services_CreateUninstallBaseAsJson()
        {
            return Call(s => s.Services_CreateUninstallBaseAsJson());
        }

        public string Services_DetectDominatingLanguage(string[] texts)
        {
            return Call(s => s.Services_DetectDominatingLanguage(texts));
        }

        public void Services_FeedDocumentToStore(string language3Iso, int adapter, string documentPath, string documentContent, int dataType, DateTime lastEdited)
        {
            Call(s => s.Services_FeedDocumentToStore(language3Iso, adapter, documentPath, documentContent, dataType, lastEdited));
        }

        public void Services_SyncCorpusWithLanguageSettings(bool force)
        {
            Call(s => s.Services_SyncCorpusWithLanguageSettings(force));
        }

        public int Services_TimeLeftToFeedRemainingDocuments(int adapter, int previouslyLearnt)
        {
            return Call(s => s.Services_TimeLeftToFeedRemainingDocuments(adapter, previouslyLearnt));
        }

        #endregion

        #region Progress and reporting

        public PeripheralsProgressResponse GetProgress()
        {
            return Call(s => s.GetProgress());
        }

        public void SetProgress(string label, int current, int max)
        {
            Call(s => s.SetProgress(label, current, max));
        }

        public void StopProgress()
        {
            Call(s => s.StopProgress());
        }

        public void Reporting_ReportAdapterError(string errorKey, string details)
        {
            Call(s => s.Reporting_ReportAdapterError(errorKey, details));
        }

        #endregion

        #region Methods

        private void Call(Action<ICentralPeripheralsWcf> operation)
        {
            Call<object>(s =>
            {
                operation(s);
                return null;
            });
        }

        private T Call<T>(Func<ICentralPeripheralsWcf, T> operation)
        {
            lock (mSync)
            {
                try
                {
                    if (mChannel == null)
                    {
                        mFactory = new ChannelFactory<ICentralPeripheralsWcf>(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, new EndpointAddress(serviceAddress));
                        mChannel = mFactory.CreateChannel();
                    }

                    T result = operation(mChannel);
                    IsInitialized = true;
                    return result;
                }
                catch (Exception)
                {
                    IsInitialized = false;
                    DropChannel();
                    return default(T);
                }
            }
        }

        private void DropChannel()
        {
            var channel = mChannel as ICommunicationObject;
            mChannel = null;
            if (channel != null)
            {
                channel.Abort();
            }

            if (mFactory != null)
            {
                mFactory.Abort();
                mFactory = null;
            }
        }

        #endregion
    }
}
