namespace Syrira.Corpus.Common.LKCompression
{
    public static class ExtrmConstants
    {
        /// <summary>
        /// Start of the names of the user data files a backup must hold to be restorable.
        /// </summary>
        public const string UserBackupPrefix = "user";
    }
}
