namespace Syrira.Infra.CommonUtilities
{
    #region

    using System.IO;
    using Syrira.Infra.PortableLibrary;

    #endregion

    /// <summary>
    /// Named on/off marks kept as empty files in the file-messaging folder, which outlives an
    /// uninstall, so one program (e.g. the installer) can leave a mark that another reads later.
    /// </summary>
    public static class FlagsMarker
    {
        #region Public Methods and Operators

        public static bool IsMarked(string flagName)
        {
            return File.Exists(FlagPath(flagName));
        }

        public static void Mark(string flagName)
        {
            File.WriteAllText(FlagPath(flagName), string.Empty);
        }

        #endregion

        #region Methods

        private static string FlagPath(string flagName)
        {
            return Path.Combine(SyriraFileMessaging.FileMessagingDirectory(), flagName);
        }

        #endregion
    }
}
