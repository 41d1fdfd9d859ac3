namespace Syrira.Infra.CommonUtilities
{
    #region

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    #endregion

    /// <summary>
    /// File-system operations that report failures instead of throwing them.
    /// </summary>
    public class SafeFileServices
    {
        #region Static Fields

        public static volatile SafeFileServices Instance = new SafeFileServices();

        #endregion

        #region Constructors and Destructors

        private SafeFileServices()
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Deletes each existing file; returns the files that could not be deleted, with the reason.
        /// </summary>
        public Dictionary<string, Exception> DeleteFiles(List<string> files)
        {
            var failures = new Dictionary<string, Exception>();
            foreach (var file in files ?? new List<string>())
            {
                try
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
                catch (Exception e)
                {
                    failures[file] = e;
                }
            }

            return failures;
        }

        public void EnsureDirectory(string directory)
        {
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        /// <summary>
        /// Lists the files of a directory (not its sub-directories) matching an extension ("lkcat")
        /// or a search pattern ("*.lkcat"); empty when the directory does not exist.
        /// </summary>
        public List<FileInfo> ListFiles(string directory, string extensionOrPattern)
        {
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return new List<FileInfo>();
            }

            var pattern = extensionOrPattern.Contains("*") ? extensionOrPattern : "*." + extensionOrPattern.TrimStart('.');
            return new DirectoryInfo(directory).GetFiles(pattern).ToList();
        }

        #endregion
    }
}
