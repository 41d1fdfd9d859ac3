namespace Syrira.Infra.CommonExtensions
{
    #region

    using System.IO;
    using System.IO.Compression;
    using System.Text;

    #endregion

    /// <summary>
    /// GZip compressed UTF-8 text; objects are kept as their JSON.
    /// </summary>
    public static class CompressionExtensions
    {
        #region Public Methods and Operators

        /// <summary>
        /// Writes the object's JSON, compressed, to the file. Level: 0 none, 1-3 fastest, above that the smallest.
        /// </summary>
        public static void WriteToCompressedFile<T>(this T obj, string path, int level)
        {
            File.WriteAllBytes(path, Compress(obj.JsonSerialize(), level));
        }

        public static T ReadFromCompressedFile<T>(this string path)
        {
            return File.ReadAllBytes(path).DecompressBytesAsAString().JsonDeserialize<T>();
        }

        public static string DecompressBytesAsAString(this byte[] compressed)
        {
            using (var gzip = new GZipStream(new MemoryStream(compressed), CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        public static byte[] CompressStringToZipBytes(this string text)
        {
            return Compress(text, 9);
        }

        #endregion

        #region Methods

        private static byte[] Compress(string text, int level)
        {
            var compressionLevel = level <= 0 ? CompressionLevel.NoCompression : level <= 3 ? CompressionLevel.Fastest : CompressionLevel.Optimal;
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, compressionLevel))
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    gzip.Write(bytes, 0, bytes.Length);
                }
                return output.ToArray();
            }
        }

        #endregion
    }
}
