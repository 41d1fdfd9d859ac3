namespace Syrira.Infra.CommonExtensions
{
    #region

    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    #endregion

    public static class FileExtentions
    {
        #region Public Methods and Operators

        public static string AppendPath(this string directory, string part)
        {
            return Path.Combine(directory, part);
        }

        /// <summary>
        /// Creates the folder when missing and returns the same path, so calls can chain.
        /// </summary>
        public static string EnsureDirectory(this string directory)
        {
            Directory.CreateDirectory(directory);
            return directory;
        }

        public static string GetParentDirectory(this string path)
        {
            return Path.GetDirectoryName(path);
        }

        public static string GetOnlyFilenameWithExtension(this string path)
        {
            return Path.GetFileName(path);
        }

        /// <summary>
        /// The name without folder and extension, from a file name or a full path.
        /// </summary>
        public static string FromFilenameOnlyToFilenameWithoutExtension(this string path)
        {
            return Path.GetFileNameWithoutExtension(path);
        }

        public static bool IsFileExists(this string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// 0 when the file does not exist.
        /// </summary>
        public static long SafeFileLengthInBytes(this string path)
        {
            return File.Exists(path) ? new FileInfo(path).Length : 0;
        }

        public static byte[] ReadAllBytes(this string path)
        {
            return File.ReadAllBytes(path);
        }

        public static string ReadAllText(this string path)
        {
            return File.ReadAllText(path);
        }

        /// <summary>
        /// The lines of the file, trimmed, without the empty ones.
        /// </summary>
        public static List<string> TrimReadAllNonEmptyLines(this string path)
        {
            return File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
        }

        /// <summary>
        /// Writes the text (the extended string) to the file at <paramref name="path"/>.
        /// </summary>
        public static void WriteAllText(this string content, string path)
        {
            File.WriteAllText(path, content);
        }

        public static void DeleteIfFileExists(this string path)
        {
            if (File.Exists(path)) File.Delete(path);
        }

        /// <summary>
        /// Deletes the folder with everything in it; nothing happens when it does not exist.
        /// </summary>
        public static void DeleteEntireDirectory(this string path)
        {
            if (Directory.Exists(path)) Directory.Delete(path, true);
        }

        #endregion
    }
}
