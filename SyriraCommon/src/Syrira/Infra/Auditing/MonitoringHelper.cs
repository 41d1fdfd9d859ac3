namespace Syrira.Infra.Auditing
{
    #region

    using System;
    using System.Diagnostics;
    using System.Globalization;

    #endregion

    /// <summary>
    /// Writes the log lines of one component to the trace listeners, tagged with the component and level.
    /// </summary>
    public class MonitoringHelper
    {
        #region Constructors and Destructors

        private MonitoringHelper(LogEntity entity, LogLevel level)
        {
            Entity = entity;
            Level = level;
        }

        #endregion

        #region Public Properties

        public LogEntity Entity { get; private set; }

        public LogLevel Level { get; private set; }

        #endregion

        #region Public Methods and Operators

        public static MonitoringHelper Build(LogEntity entity, LogLevel level = LogLevel.Info)
        {
            return new MonitoringHelper(entity, level);
        }

        /// <summary>
        /// Writes an information line.
        /// </summary>
        public void I(string format, params object[] args)
        {
            Write("I", format, args);
        }

        /// <summary>
        /// Writes a warning line.
        /// </summary>
        public void W(string format, params object[] args)
        {
            Write("W", format, args);
        }

        #endregion

        #region Methods

        private void Write(string kind, string format, params object[] args)
        {
            string text;
            try
            {
                text = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
            }
            catch (FormatException)
            {
                text = format;
            }

            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}|{3}: {4}", DateTime.Now, kind, Entity, Level, text));
        }

        #endregion
    }
}
