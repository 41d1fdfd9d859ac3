namespace Syrira.Infra.CommonUtilities
{
    #region

    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// The settings of one background thread.
    /// </summary>
    public class CentralThreadConfiguration
    {
        #region Public Properties

        public int IntervalInMilliseconds { get; set; }

        public CentralThreadName Name { get; set; }

        #endregion
    }

    /// <summary>
    /// The thread settings, by thread name.
    /// </summary>
    public class CentralThreadsConfiguration
    {
        #region Fields

        private readonly Dictionary<CentralThreadName, CentralThreadConfiguration> mThreads = new Dictionary<CentralThreadName, CentralThreadConfiguration>
            {
                { CentralThreadName.ExpStoreDataDownloader, new CentralThreadConfiguration { Name = CentralThreadName.ExpStoreDataDownloader, IntervalInMilliseconds = 30000 } }
            };

        #endregion

        #region Public Methods and Operators

        public CentralThreadConfiguration GetThread(CentralThreadName name)
        {
            return mThreads[name];
        }

        #endregion
    }

    public class CentralConfigurationRepository
    {
        #region Static Fields

        public static volatile CentralConfigurationRepository Instance = new CentralConfigurationRepository();

        #endregion

        #region Constructors and Destructors

        private CentralConfigurationRepository()
        {
            Threads = new CentralThreadsConfiguration();
        }

        #endregion

        #region Public Properties

        public CentralThreadsConfiguration Threads { get; private set; }

        #endregion
    }
}
