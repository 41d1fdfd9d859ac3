namespace Syrira.Infra.Threading
{
    #region

    using System.Threading;

    #endregion

    /// <summary>
    /// A named background thread that runs its work until Shutdown is called.
    /// </summary>
    public abstract class SyriraThreadBase
    {
        #region Fields

        private readonly ManualResetEvent mShutdownEvent = new ManualResetEvent(false);

        private Thread mThread;

        #endregion

        #region Constructors and Destructors

        protected SyriraThreadBase(string name)
        {
            Name = name;
        }

        #endregion

        #region Public Properties

        public string Name { get; private set; }

        public bool ShutdownRequested { get; private set; }

        #endregion

        #region Public Methods and Operators

        public void Shutdown()
        {
            ShutdownRequested = true;
            mShutdownEvent.Set();
        }

        public void Start()
        {
            mThread = new Thread(Run) { IsBackground = true, Name = Name };
            mThread.Start();
        }

        #endregion

        #region Methods

        protected abstract void Run();

        /// <summary>
        /// Waits the given time; returns true when Shutdown was called meanwhile.
        /// </summary>
        protected bool WaitForShutdown(int milliseconds)
        {
            return mShutdownEvent.WaitOne(milliseconds);
        }

        #endregion
    }
}
