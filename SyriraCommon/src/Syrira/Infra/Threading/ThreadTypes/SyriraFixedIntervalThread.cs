namespace Syrira.Infra.Threading.ThreadTypes
{
    #region

    using System;
    using Syrira.Infra.CommonUtilities;

    #endregion

    /// <summary>
    /// Raises NewRoundEvent at once and then every configured interval (counted from the end of the
    /// previous round), until Shutdown. The round number starts at 1.
    /// </summary>
    public class SyriraFixedIntervalThread : SyriraThreadBase
    {
        #region Constructors and Destructors

        public SyriraFixedIntervalThread(CentralThreadConfiguration threadConfig)
            : base(threadConfig.Name.ToString())
        {
            IntervalInMilliseconds = threadConfig.IntervalInMilliseconds;
        }

        #endregion

        #region Public Events

        public event Action<SyriraThreadBase, long> NewRoundEvent = delegate { };

        #endregion

        #region Public Properties

        public int IntervalInMilliseconds { get; private set; }

        #endregion

        #region Methods

        protected override void Run()
        {
            long round = 0;
            while (!ShutdownRequested)
            {
                NewRoundEvent(this, ++round);
                if (WaitForShutdown(IntervalInMilliseconds))
                {
                    return;
                }
            }
        }

        #endregion
    }
}
