/*
 * Reads and writes one string as a compressed file through a single shared instance, discarding
 * any exception so that a failed save is silent and a failed load returns null.
 */
using Syrira.Corpus.Common.LKCompression;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Corpus.Common.Anywhere
{
    public class AnywhereSessionPersistanceServices
    {
        #region Constructors

        private AnywhereSessionPersistanceServices()
        {
            
        }
        #endregion
        #region Instance fields

        /// <summary>
        /// The private constructor leaves this field as the way outside code reaches an instance.
        /// </summary>
        public static volatile AnywhereSessionPersistanceServices Instance = new AnywhereSessionPersistanceServices();

        #endregion

        #region Public instance methods

        public void Save(string obj, string path)
        {
            try
            {
                obj.WriteToCompressedFile(path, 7);
            }
            catch
            {
            }
        }

        public string Load(string path)
        {
            // A missing file and one that fails to read both return null, so callers cannot tell
            // the two apart.
            if (!path.IsFileExists()) return null;
            try
            {
                return path.ReadFromCompressedFile<string>();
            }
            catch
            {
            }
            return null;
        }

        #endregion
    }
}
