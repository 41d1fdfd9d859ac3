namespace Syrira.Infra.PortableLibrary
{
    #region

    using System.IO;
    using Newtonsoft.Json;
    using Syrira.Infra.CommonUtilities;

    #endregion

    /// <summary>
    /// The program that leaves a file message.
    /// </summary>
    public enum SyriraComponent
    {
        ControlCenter,
        WebDownloader,
        ClientInstaller
    }

    /// <summary>
    /// What a file message is about.
    /// </summary>
    public enum SyriraMessageTitle
    {
        PrivacyIndicator,
        WebDownloaderLog,
        InstallerLog
    }

    /// <summary>
    /// Messages that one program leaves for another as JSON files ("&lt;component&gt;.&lt;title&gt;.lkfm")
    /// in the FMSG folder beside the database folder; the uninstaller keeps that folder.
    /// </summary>
    public static class SyriraFileMessaging
    {
        #region Public Methods and Operators

        public static void DeleteFileMessage(SyriraComponent component, SyriraMessageTitle title)
        {
            File.Delete(FileMessagePath(component, title));
        }

        /// <summary>
        /// The FMSG folder, created when missing.
        /// </summary>
        public static string FileMessagingDirectory()
        {
            var directory = Path.Combine(Path.GetDirectoryName(SyriraPathExtensions.Databases_BaseDirectory().TrimEnd('\\', '/')), "FMSG");
            Directory.CreateDirectory(directory);
            return directory;
        }

        public static bool IsFileMessageExists(SyriraComponent component, SyriraMessageTitle title)
        {
            return File.Exists(FileMessagePath(component, title));
        }

        /// <summary>
        /// The message, or default(T) when there is none.
        /// </summary>
        public static T LoadFileMessage<T>(SyriraComponent component, SyriraMessageTitle title)
        {
            var path = FileMessagePath(component, title);
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : default(T);
        }

        public static void SaveToFileMessage<T>(T message, SyriraComponent component, SyriraMessageTitle title)
        {
            File.WriteAllText(FileMessagePath(component, title), JsonConvert.SerializeObject(message));
        }

        #endregion

        #region Methods

        private static string FileMessagePath(SyriraComponent component, SyriraMessageTitle title)
        {
            return Path.Combine(FileMessagingDirectory(), component + "." + title + ".lkfm");
        }

        #endregion
    }
}
