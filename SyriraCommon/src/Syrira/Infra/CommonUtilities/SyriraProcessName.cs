namespace Syrira.Infra.CommonUtilities
{
    #region

    using System;
    using System.IO;

    #endregion

    /// <summary>
    /// The product's executables.
    /// </summary>
    public enum SyriraProcessName
    {
        CentralService,
        AntiviralCentralService,
        ControlCenter,
        TelneRen
    }

    public static class SyriraConsts
    {
        #region Public Methods and Operators

        /// <summary>
        /// The process name (the executable file name without ".exe") of a product executable.
        /// </summary>
        public static string ProcessName(SyriraProcessName name)
        {
            return "Syrira." + name;
        }

        #endregion
    }

    public static class SyriraProcessNameExtensions
    {
        #region Public Methods and Operators

        /// <summary>
        /// The full path of a product executable; the executables are installed side by side, in the
        /// folder of the running program.
        /// </summary>
        public static string ExecutableFullPath(this SyriraProcessName name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SyriraConsts.ProcessName(name) + ".exe");
        }

        #endregion
    }
}
