/*
 * Packs and unpacks the product's data files as password-protected zip archives through
 * SharpZipLib, and handles a few text files encrypted with string keys. Writers serialize an
 * object, or copy a directory's files, into a ZipOutputStream. Readers open a ZipFile with the
 * matching password and either deserialize the first matching entry or copy entries to disk. Each
 * writer and its reader call the same private password method, and the seeded noise and key files
 * must be read with the seed used to write them. Extraction to disk checks every entry path with
 * IsPathInsideDirectory before creating the file, and no state is shared between calls apart from
 * the library-wide code page set once in the static constructor.
 */
namespace Syrira.Corpus.Common.LKCompression
{
    using ICSharpCode.SharpZipLib.Core;
    using ICSharpCode.SharpZipLib.Zip;
    using Syrira.Corpus.Common.Abstraction;
    using Syrira.Corpus.Common.Collaboration;
    using Syrira.Corpus.Common.Grammar;
    using Syrira.Corpus.Common.UserCategories;
    using Syrira.Infra.CommonExtensions;
    using Syrira.Model.TextAnalysis;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    public static partial class SyriraBanksCompressionExtensions
    {
        /// <summary>
        /// Substring that marks the language trending entry; IsLanguageTrendsFile treats any entry
        /// name containing it, such as model.lk.json, as the trending bank.
        /// </summary>
        private const string ModelLkString = "model.lk";
        /// <summary>
        /// Key size in bits for ZipEntry.AESKeySize. Entries that set it are written with AES-256,
        /// while password-protected entries without it use the classic zip encryption.
        /// </summary>
        private const int AesKeySize = 256;


        /// <summary>
        /// Set the deafult cotrol page for ZipFile
        /// </summary>
        static SyriraBanksCompressionExtensions()
        {
            // This is a SharpZipLib-wide default, so it affects every ZipFile and ZipOutputStream
            // in the process and not only those in this class. Entry names not flagged as Unicode
            // are encoded and decoded with this code page.
            ICSharpCode.SharpZipLib.Zip.ZipConstants.DefaultCodePage = 437; //To support F.E. Russian language
        }

        #region Syrira language pack Zip File

        /// <summary>
        /// Extracts a one top language trending LK prediction bank from a zip file
        /// </summary>
        /// <param name="syriraLanguageBankFile">Syrira language model file to extract from</param>
        /// <returns>Syrira predictions bank</returns>
        public static SyriraPredictionsBank ExtractLanguageTrendingFromZipFile(this string syriraLanguageBankFile)
        {
            // Returns the first file entry whose name contains model.lk, or null when none does.
            return syriraLanguageBankFile.ExtractPredictionBankFromZipFile(s => s.IsLanguageTrendsFile());
        }

        /// <summary>
        /// Extracts a specified category LK prediction bank from a zip file
        /// </summary>
        /// <param name="syriraLanguageBankFile">Syrira language model file to extract from</param>
        /// <param name="categoryName">Category name to extract data for</param>
        /// <returns>Syrira predictions bank</returns>
        public static SyriraPredictionsBank ExtractCategoryTrendingFromZipFile(this string syriraLanguageBankFile, string categoryName)
        {
            // Matches on the second dot-separated segment of the entry name, ignoring case, so
            // categoryName "Sports" finds categories.sports.lk.json; categoryName is trimmed but
            // the entry segment is not.
            return syriraLanguageBankFile.ExtractPredictionBankFromZipFile(s => s.IsExtractedFilenameMatching(categoryName.Trim()));
        }

        /// <summary>
        /// Shared reader for both bank lookups: it opens the archive with the language pack
        /// password, walks entries in archive order and deserializes the first file entry the
        /// predicate accepts. It returns null when nothing matches, and exceptions from opening,
        /// decryption or deserialization propagate after the finally closes the archive.
        /// </summary>
        private static SyriraPredictionsBank ExtractPredictionBankFromZipFile(this string syriraLanguageBankFile, Predicate<string> getBankPredicate)
        {
            // Stays null until the ZipFile constructor succeeds, so the finally only closes an
            // archive that was actually opened.
            ZipFile zipFile = null;
            try
            {
                zipFile = new ZipFile(File.OpenRead(syriraLanguageBankFile)) { Password = LanguagePackPassword() };

                // Returning from inside the loop and the using still runs the finally, so the
                // archive is closed on the match path too.
                foreach (ZipEntry zipEntry in zipFile)
                    if (zipEntry.IsFile && getBankPredicate(zipEntry.Name))
                        using (StreamReader sreader = new StreamReader(zipFile.GetInputStream(zipEntry)))
                            return sreader.ReadToEnd().DeserializeStringContentIntoPredictionsBank();
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.IsStreamOwner = true; //Makes sure the Close() also Closed the zip input stream by calling .Dispose()

                    zipFile.Close();
                }
            }

            // Reached only when no file entry satisfied the predicate.
            return null;
        }

        /// <summary>
        /// Reads every file entry into one package. Entries whose names contain model.lk become the
        /// trending bank and supply Language3Iso; every other file entry becomes a category bank
        /// keyed by its second dot-separated name segment. Example: entries model.lk.json and
        /// categories.news.lk.json give the trending bank plus a dictionary with the single key
        /// news. Exceptions propagate after the archive is closed.
        /// </summary>
        public static SyriraLanguagePackage ExtractEntireZippedLanguagePack(this string syriraLanguageBankFile)
        {
            // Created up front, so an archive holding only a trending entry still yields an empty,
            // non-null category dictionary.
            var returnObj = new SyriraLanguagePackage { CategoryPredictionsBanks = new Dictionary<string, SyriraPredictionsBank>() };

            ZipFile zipFile = null;
            try
            {
                zipFile = new ZipFile(File.OpenRead(syriraLanguageBankFile)) { Password = LanguagePackPassword() };

                foreach (ZipEntry zipEntry in zipFile)
                {
                    //Skip-non file
                    if (!zipEntry.IsFile)
                        continue;

                    using (StreamReader sreader = new StreamReader(zipFile.GetInputStream(zipEntry)))
                    {
                        // If more than one entry contains model.lk, the later one overwrites the
                        // earlier trending bank and language code.
                        if (zipEntry.Name.IsLanguageTrendsFile())
                        {
                            returnObj.LanguageTrendingPredictionsBank = sreader.ReadToEnd().DeserializeStringContentIntoPredictionsBank();

                            returnObj.Language3Iso = returnObj.LanguageTrendingPredictionsBank.Language3Iso;

                            // Skips the category step so the trending entry is not also added as a
                            // category.
                            continue;
                        }

                        // Dictionary.Add throws on a repeated key, so entries such as
                        // categories.news.lk.json and other.news.lk.json, which share the segment
                        // news, abort the whole read.
                        returnObj.CategoryPredictionsBanks.Add(ExtractCategoryName(zipEntry.Name), sreader.ReadToEnd().DeserializeStringContentIntoPredictionsBank());
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.IsStreamOwner = true; //Makes sure the Close() also Closed the zip input stream by calling .Dispose()

                    zipFile.Close();
                }
            }

            // When the archive holds no model.lk entry, the trending bank and Language3Iso keep
            // their default values.
            return returnObj;
        }

        /// <summary>
        /// Shortcut to check if a filename belongs to the trending file group
        /// </summary>
        private static bool IsLanguageTrendsFile(this string filename)
        {
            // Ordinal, case-sensitive substring test, so MODEL.LK.json does not match.
            return filename.Contains(ModelLkString);
        }

        /// <summary>
        /// Either IsTrending or the category name is the second entity when splited by '.'
        /// </summary>
        private static bool IsExtractedFilenameMatching(this string file2Compare, string filenameToExtract)
        {
            // Example: categories.News.lk.json against news gives segment News, and both sides
            // lower to news, so it matches; for model.lk.json the segment is lk. A name without
            // any dot makes index 1 out of range and throws.
            return file2Compare.Split('.')[1].ToLower() == filenameToExtract.ToLower();
        }

        private static string ExtractCategoryName(this string filename)
        {
            // Example: categories.news.lk.json gives news, the reverse of the
            // categories.{1}.lk.json naming in GenerateZipFileFromLanguageBankInstance.
            return filename.Split('.')[1];
        }

        #endregion

        #region Generation and uncompressing - SyriraLanguagePackge ZipFile

        /// <summary>
        /// Creates a .Zip file, based on the predictions directory. 
        /// The directory should contain a file named 'model.lk.json' with the language's Top3 predictions and a file named 'categories.[category].lk.json'
        /// with each category's Top3 predictions
        /// </summary>
        /// <param name="threeCharacterLanguageBankInnerDirectory">Language inner directory</param>
        /// <param name="outputDirectoryToSaveZipFile">Output directory to save the zip file to</param>
        /// <returns>bool generated or not</returns>
        public static bool GenerateZipFileFromLanguageBankInnerDirectory(this string threeCharacterLanguageBankInnerDirectory, string outputDirectoryToSaveZipFile, int compressionLevel = 7)
        {
            int fileIndex;
            string[] files;

            bool isZipCreated = false;
            // The archive is named after the last folder of the input path plus .lk, so an input
            // of banks/eng produces eng.lk in the output directory; File.Create replaces any
            // existing file of that name.
            string outputLanguageZipFullpath = "{0}.lk".SafeFormat(new DirectoryInfo(threeCharacterLanguageBankInnerDirectory).Name);
            using (var fs = File.Create(Path.Combine(outputDirectoryToSaveZipFile, outputLanguageZipFullpath)))
            using (var stream = new ZipOutputStream(fs))
            {
                // Level and password are set before the first PutNextEntry so they apply to every
                // entry written afterwards.
                stream.SetLevel(compressionLevel);
                stream.Password = LanguagePackPassword();

                // Only top-level .json files are packed, and subfolders and other extensions are
                // ignored. With no match the result is still an archive without entries, and the
                // method returns true.
                files = Directory.GetFiles(threeCharacterLanguageBankInnerDirectory, "*.json", SearchOption.TopDirectoryOnly);

                for (fileIndex = 0; fileIndex < files.Length; fileIndex++)
                {
                    string filename = files[fileIndex];
                    FileInfo fi = new FileInfo(filename);
                    // Entry names drop the folder path so the readers see names like
                    // model.lk.json; the header takes the file's real size and last write time.
                    ZipEntry entry = new ZipEntry(filename.GetOnlyFilenameWithExtension()) { DateTime = fi.LastWriteTime, Size = fi.Length };

                    stream.PutNextEntry(entry);

                    // A fresh 4 KB buffer per entry, through which StreamUtils.Copy moves the file
                    // in chunks into the current entry.
                    byte[] buffer = new byte[4096];

                    using (FileStream fileStream = File.OpenRead(filename))
                        StreamUtils.Copy(fileStream, stream, buffer);

                    // Closing the entry finishes its compressed and encrypted data before the next
                    // header is written.
                    stream.CloseEntry();
                }

                // Taking ownership makes Close also close the FileStream, so the archive is
                // complete on disk before true is returned.
                stream.IsStreamOwner = true;
                stream.Close();

                isZipCreated = true;
            }

            // True whenever no exception occurred; IO or zip failures propagate instead of
            // producing false.
            return isZipCreated;
        }

        /// <summary>
        /// Creates a .Zip file, based on the LanguagePackage instance.
        /// The pack holds an entry named 'model.lk.json' with the language's Top3 predictions and an entry named 'categories.[category].lk.json'
        /// with each category's Top3 predictions
        /// </summary>
        /// <param name="outputDirectoryToSaveZipFile">Output directory to save the zip file to</param>
        /// <returns>bool generated or not</returns>
        public static bool GenerateZipFileFromLanguageBankInstance(this SyriraLanguagePackage pack, string outputDirectoryToSaveZipFile, int compressionLevel = 7)
        {
            // The archive name comes from the package's Language3Iso, for example eng gives
            // eng.lk.
            string outputLanguageZipFullpath = "{0}.lk".SafeFormat(pack.Language3Iso);

            bool isFileGenerated = false;

            using (var fs = File.Create(Path.Combine(outputDirectoryToSaveZipFile, outputLanguageZipFullpath)))
            using (var stream = new ZipOutputStream(fs))
            {
                stream.SetLevel(compressionLevel);
                stream.Password = LanguagePackPassword();

                //Create a zipped package segment acording to instance
                var dic = new Dictionary<string, SyriraPredictionsBank>();

                // The format string has no placeholder, so the trending bank is stored as
                // model.lk.json, which readers find through its model.lk substring.
                dic.Add("model.lk.json".SafeFormat(pack.Language3Iso), pack.LanguageTrendingPredictionsBank);

                //Run all instance categories
                pack.CategoryPredictionsBanks.ToList().ForEach(e => dic.Add("categories.{1}.lk.json".SafeFormat(pack.Language3Iso, e.Key), e.Value));

                //Create all files from the instance
                foreach (var filePair in dic)
                {
                    // The current time is used as the timestamp because the content comes from
                    // memory rather than from a file.
                    ZipEntry entry = new ZipEntry(filePair.Key) { DateTime = DateTime.Now };
                    //Serialize bank
                    var fileContent = filePair.Value.JsonSerialize();

                    //Generate file to zip from string content
                    byte[] stringBytes = Encoding.UTF8.GetBytes(fileContent);
                    // The entry size is the UTF-8 byte count, not the string length; a
                    // 10-character string with one two-byte character gives 11.
                    entry.Size = stringBytes.Length;

                    stream.PutNextEntry(entry);

                    byte[] buffer = new byte[4096];

                    using (MemoryStream stringContentStream = new MemoryStream(stringBytes))
                        StreamUtils.Copy(stringContentStream, stream, buffer);

                    stream.CloseEntry();
                }

                stream.IsStreamOwner = true;

                stream.Close();

                isFileGenerated = true;
            }

            return isFileGenerated;
        }

        #endregion

        #region Generation and uncompressing - Directory Zip file - no password

        /// <summary>
        /// Creates a .Zip file, based on the language directory
        /// </summary>
        /// <param name="directory">Directory to create Zip from</param>
        /// <param name="language3Iso">3 characters representation of the language</param>
        /// <param name="outputDirectoryToSaveZipFile">Directory to save the zip File to</param>
        /// <returns>Full path to the Zip file</returns>
        public static string GenerateZipFileFromNNDirectory(this string directory, string language3Iso, string outputDirectoryToSaveZipFile, int compressionLevel = 7)
        {
            // DpmFilename names the archive <iso>.lk, the same pattern the other file name helpers
            // produce.
            string outputLanguageZipFullpath = language3Iso.DpmFilename();
            var fileToZip = Path.Combine(outputDirectoryToSaveZipFile.EnsureDirectory(),
                                         outputLanguageZipFullpath);

            using (var fs = File.Create(fileToZip))
            using (var stream = new ZipOutputStream(fs))
            {
                stream.SetLevel(compressionLevel);
                // ExtractNNZipFileToDirectory must supply this same password to read the entries
                // back.
                stream.Password = NeuralNetworkPackPassword();

                // Packs every top-level file whatever its extension; subfolders are not included.
                foreach (var filePath in Directory.GetFiles(directory))
                {
                    var filename = filePath.GetOnlyFilenameWithExtension();
                    // Each file is read fully into memory so its exact length can go into the
                    // entry header before the data is written.
                    var fileContent = filePath.ReadAllBytes();

                    // Entry names pass through EncryptFilename and the extractor applies
                    // DecryptFilename to each name, so the two must stay paired. IsCrypted without
                    // an AESKeySize selects the classic zip encryption under the stream password.
                    ZipEntry entry = new ZipEntry(filename.EncryptFilename()) { DateTime = DateTime.Now, Size = fileContent.Length, IsCrypted = true, IsUnicodeText = true };

                    stream.PutNextEntry(entry);

                    byte[] buffer = new byte[4096];

                    using (MemoryStream fileStream = new MemoryStream(fileContent))
                        StreamUtils.Copy(fileStream, stream, buffer);

                    stream.CloseEntry();
                }

                stream.IsStreamOwner = true;

                stream.Close();

                // Returning inside the using blocks still disposes both streams before the caller
                // gets the path.
                return fileToZip;
            }
        }

        /// <summary>
        /// Extracts a zip file named "<iso>.lk" to some directory, where it should be fairly easy to find the sku path by the language iso name
        /// The output full path is [outputBaseDirectory]/[language3Iso]/
        /// </summary>
        /// <param name="fullFilePath">File path to extract from</param>
        /// <param name="language3Iso">3 characters representation of the language</param>
        /// <param name="outputBaseDirectory">Base directory for all languages</param>
        /// <returns>Extracted full path or null</returns>
        public static string ExtractNNZipFileToDirectory(this string fullFilePath, string language3Iso, string outputBaseDirectory, int compressionLevel = 7)
        {
            // Any exception, including a rejected entry path or a wrong password, becomes a null
            // result; files extracted before the failure stay on disk.
            try
            {
                // Entries are written under outputBaseDirectory/<iso>, for example out/eng for
                // eng.
                var directoryToExtractTo = outputBaseDirectory.AppendPath("{0}".SafeFormat(language3Iso));

                ZipFile zipFile = null;
                try
                {
                    zipFile = new ZipFile(File.OpenRead(fullFilePath)) { Password = NeuralNetworkPackPassword() };

                    foreach (ZipEntry zipEntry in zipFile)
                    {
                        if (!zipEntry.IsFile)
                        {
                            // Ignore directories
                            continue;
                        }
                        // Restores the name written by GenerateZipFileFromNNDirectory before the
                        // output path is built.
                        String entryFileName = zipEntry.Name.DecryptFilename();

                        byte[] buffer = new byte[4096];     // 4K is optimum

                        Stream zipStream = zipFile.GetInputStream(zipEntry);

                        // Manipulate the output filename here as desired.
                        String fullZipToPath = Path.Combine(directoryToExtractTo, entryFileName);

                        // Rejects names that resolve outside the target. For example, ../x
                        // combined with out/eng points to out/x, so the throw reaches the outer
                        // catch and the method returns null.
                        if (!IsPathInsideDirectory(fullZipToPath, directoryToExtractTo))
                            throw new InvalidDataException("Zip entry '" + entryFileName + "' points outside the output directory");

                        string directoryName = Path.GetDirectoryName(fullZipToPath);
                        // Creates the language folder and any subfolder named in the entry path
                        // before the file is created.
                        if (directoryName.Length > 0)
                        {
                            Directory.CreateDirectory(directoryName);
                        }

                        // Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
                        // of the file, but does not waste memory.
                        // The "using" will close the stream even if an exception occurs.
                        using (FileStream streamWriter = File.Create(fullZipToPath))
                        {
                            StreamUtils.Copy(zipStream, streamWriter, buffer);
                        }
                    }
                }
                finally
                {
                    if (zipFile != null)
                    {
                        zipFile.IsStreamOwner = true; // Makes sure the Close() also closed the zip input stream by calling .Dispose()

                        zipFile.Close();
                    }
                }

                // The folder path is returned even when the archive held no file entries.
                return directoryToExtractTo;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Return the 'DPM file' name (DPM=data protection mechanism) for a specified language3Iso string
        /// </summary>
        /// <param name="language3Iso">lang3 string</param>
        /// <returns>DPM file name</returns>
        public static string DpmFilename(this string language3Iso) { return "{0}.lk".SafeFormat(language3Iso); }

        /// <summary>
        /// Resolves both paths to absolute form and requires the target to start with the base plus
        /// a separator. Example: base out/eng admits out/eng/a.bin but not out/english/a.bin, which
        /// a bare prefix test would accept. An empty base stands for the current directory, and
        /// case is ignored.
        /// </summary>
        private static bool IsPathInsideDirectory(string fullPath, string baseDirectory)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
            // The trailing separator is what makes sibling folders that share the prefix fail the
            // test.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;

            return Path.GetFullPath(fullPath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Generation and uncompressing - English Grammar model

        /// <summary>
        /// Generate Syrira English Grammar model
        /// </summary>
        /// <param name="model">EnglishGrammarTagGramModel instance</param>
        /// <param name="pathToSaveZipFile">Path to DPM file</param>
        /// <returns>bool generated or not</returns>
        public static bool GenerateZipFileFromEnglishModelInstance(this EnglishGrammarTagGramModel model, string pathToSaveZipFile, int compressionLevel = 7)
        {
            // Writes one entry, enGT.lk.json, holding the model's JSON; File.Create replaces any
            // existing file at the path.
            using (var fs = File.Create(pathToSaveZipFile))
            using (var stream = new ZipOutputStream(fs))
            {
                stream.SetLevel(compressionLevel);

                var fileContent = model.JsonSerialize();
                ZipEntry entry = new ZipEntry("enGT.lk.json") { DateTime = DateTime.Now };

                // Set before PutNextEntry, which is when the entry's encryption is decided; with
                // no AESKeySize the classic zip encryption is used.
                stream.Password = GrammarModelPassword();

                //Generate file to zip from string content
                byte[] stringBytes = Encoding.UTF8.GetBytes(fileContent);
                entry.Size = stringBytes.Length;

                stream.PutNextEntry(entry);

                byte[] buffer = new byte[4096];

                using (MemoryStream stringContentStream = new MemoryStream(stringBytes))
                    StreamUtils.Copy(stringContentStream, stream, buffer);

                stream.CloseEntry();

                stream.IsStreamOwner = true;

                stream.Close();

                // Only reached on success; failures propagate as exceptions rather than false.
                return true;
            }
        }

        /// <summary>
        /// Extracts English grammar model out of DPM zip file
        /// </summary>
        /// <param name="pathToSaveZipFile">Path to DPM file</param>
        /// <returns>EnglishGrammarTagGramModel instance</returns>
        public static EnglishGrammarTagGramModel ExtractZipFileFromEnglishGrammarModel(this string pathToSaveZipFile)
        {
            // Deserializes the first file entry whatever its name, which fits the single
            // enGT.lk.json entry the writer produces. Returns null for an archive with no file
            // entries, and errors propagate to the caller, unlike in ExtractAbstractorZipFile.
            ZipFile zipFile = null;
            try
            {
                zipFile = new ZipFile(File.OpenRead(pathToSaveZipFile)) { Password = GrammarModelPassword() };

                foreach (ZipEntry zipEntry in zipFile)
                {
                    if (!zipEntry.IsFile)
                        continue;

                    using (StreamReader sreader = new StreamReader(zipFile.GetInputStream(zipEntry)))
                        return sreader.ReadToEnd().JsonDeserialize<EnglishGrammarTagGramModel>();
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.IsStreamOwner = true; //Makes sure the Close() also Closed the zip input stream by calling .Dispose()

                    zipFile.Close();
                }
            }

            return null;
        }

        #endregion

        #region Generation and uncompressing - Abstractor

        /// <summary>
        /// Produces &lt;iso&gt;.lk, for example eng.lk, the same name DpmFilename and TgmFilename
        /// return, so these files can only be kept apart by folder.
        /// </summary>
        public static string AbtFilename(this string language3Iso) { return "{0}.lk".SafeFormat(language3Iso); }

        /// <summary>
        /// Returns the Grammar file filename
        /// </summary>
        /// <param name="language3Iso">three caharcters name</param>
        /// <returns>returns filename.tgm </returns>
        public static string TgmFilename(this string language3Iso) { return "{0}.lk".SafeFormat(language3Iso); }

        /// <summary>
        /// Creates the abstractor DPM file
        /// </summary>
        /// <param name="model">Abstractor model</param>
        /// <param name="pathToSaveZipFile">Save path</param>
        /// <returns>Success or fail</returns>
        public static bool GenerateAbstractorZipFile(this AbstractionPackage model, string pathToSaveZipFile, int compressionLevel = 7)
        {
            // Same single-entry layout as the grammar writer, with the entry abt.lk.json and the
            // abstractor password; failures propagate.
            using (var fs = File.Create(pathToSaveZipFile))
            using (var stream = new ZipOutputStream(fs))
            {
                stream.SetLevel(compressionLevel);

                var fileContent = model.JsonSerialize();
                ZipEntry entry = new ZipEntry("abt.lk.json") { DateTime = DateTime.Now };

                // Must be in place before PutNextEntry for this entry to be encrypted.
                stream.Password = AbstractorPassword();

                //Generate file to zip from string content
                byte[] stringBytes = Encoding.UTF8.GetBytes(fileContent);
                entry.Size = stringBytes.Length;

                stream.PutNextEntry(entry);

                byte[] buffer = new byte[4096];

                using (MemoryStream stringContentStream = new MemoryStream(stringBytes))
                    StreamUtils.Copy(stringContentStream, stream, buffer);

                stream.CloseEntry();

                stream.IsStreamOwner = true;

                stream.Close();

                return true;
            }
        }

        /// <summary>
        /// Loads the abstractor from a DPM file
        /// </summary>
        /// <param name="path">full path</param>
        /// <returns>Abstractor, or null of failed</returns>
        public static AbstractionPackage ExtractAbstractorZipFile(this string path)
        {
            // Returns the first file entry as an AbstractionPackage. The catch below turns any
            // exception into null, so a missing or unreadable file, another password, bad JSON or
            // an archive without file entries all yield null.
            ZipFile zipFile = null;
            try
            {
                zipFile = new ZipFile(File.OpenRead(path));
                // The password must be set before GetInputStream so encrypted entries can be
                // decrypted.
                zipFile.Password = AbstractorPassword();
                foreach (ZipEntry zipEntry in zipFile)
                {
                    if (!zipEntry.IsFile)
                        continue;

                    using (StreamReader sreader = new StreamReader(zipFile.GetInputStream(zipEntry)))
                        return sreader.ReadToEnd().JsonDeserialize<AbstractionPackage>();
                }
            }
            catch
            {
                // The finally still closes the archive after this return.
                return null;
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.IsStreamOwner = true; //Makes sure the Close() also Closed the zip input stream by calling .Dispose()

                    zipFile.Close();
                }
            }

            return null;
        }

        #endregion

        #region User language bak - create and extract 3

        /// <summary>
        /// Generates backup zip file from directory
        /// </summary>
        /// <param name="directory">Directory</param>
        /// <param name="outputFullPath">Output full path</param>
        /// <returns>Success or fail</returns>
        public static bool GenerateBackupDataFileFromDirectory(this string directory, string outputFullPath, int compressionLevel = 7)
        {
            // Packs every top-level file under the user backup password, keeping only file names
            // in the entries. Any exception gives false and may leave a partial archive at
            // outputFullPath.
            string[] files;
            try
            {
                using (var fs = File.Create(outputFullPath))
                using (var stream = new ZipOutputStream(fs))
                {
                    stream.SetLevel(compressionLevel);
                    stream.Password = UserBackupPassword();

                    files = Directory.GetFiles(directory);

                    for (int fileIndex = 0; fileIndex < files.Length; fileIndex++)
                    {
                        var filename = files[fileIndex].GetOnlyFilenameWithExtension();
                        var files2zip = files[fileIndex].ReadAllBytes();

                        // AESKeySize makes each entry AES-256 encrypted; IsUserBackupFileValid and
                        // ExtractUserBackupFile open it with the same password.
                        ZipEntry entry = new ZipEntry(filename) { DateTime = DateTime.Now, Size = files2zip.Length, IsCrypted = true, AESKeySize = AesKeySize };

                        stream.PutNextEntry(entry);

                        byte[] buffer = new byte[4096];

                        using (MemoryStream fileStream = new MemoryStream(files2zip))
                            StreamUtils.Copy(fileStream, stream, buffer);

                        stream.CloseEntry();
                    }

                    stream.IsStreamOwner = true;
                    stream.Close();

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Is the user backup file valid
        /// </summary>
        /// <param name="fullFilePath">User backup file</param>
        /// <param name="errorHandler">Error handler</param>
        /// <returns>true if valid, or false if invalid</returns>
        public static bool IsUserBackupFileValid(this string fullFilePath, Action<string> errorHandler, int compressionLevel = 7)
        {
            // Checks the archive by visiting every file entry: it counts all of them and those
            // whose names start with ExtrmConstants.UserBackupPrefix, and reads one byte of each.
            // Example: one prefixed entry and one other give counts 2 and 1, so the file is valid;
            // no prefixed entry reports No valid files to restore.
            bool isValid = true;

            //Should have at least one file
            int filesCount = 0;
            int validPrefixFiles = 0;

            ZipFile zipFile = null;
            try
            {
                zipFile = new ZipFile(File.OpenRead(fullFilePath)) { Password = UserBackupPassword() };
                foreach (ZipEntry zipEntry in zipFile)
                {
                    if (!zipEntry.IsFile)
                        continue;

                    // The one-byte read below forces the entry to decrypt, so a wrong password
                    // throws at the first encrypted entry and lands in the catch.
                    filesCount++;

                    //Check validity
                    if (zipEntry.Name.StartsWith(ExtrmConstants.UserBackupPrefix))
                        validPrefixFiles++;

                    //Try to read from stream, should not error out - checks password on AES zip...
                    zipFile.GetInputStream(zipEntry).ReadByte();
                }

                // An archive with no prefixed entries is rejected with a message, and this
                // includes an empty archive, where both counts stay zero.
                if (validPrefixFiles == 0)
                {
                    errorHandler("No valid files to restore");
                    isValid = false;
                }
                else
                {
                    if (filesCount > 0)
                    {
                        isValid = true;
                    }
                    else
                    {
                        isValid = false;
                    }
                }

            }
            catch (Exception ex)
            {
                // The handler receives the full exception text with its stack trace, and the
                // result becomes false.
                errorHandler(ex.ToString());

                isValid = false;
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.IsStreamOwner = true; //Makes sure the Close() also Closed the zip input stream by calling .Dispose()

                    zipFile.Close();
                }
            }

            return isValid;
        }

        /// <summary>
        /// Extracts the user backup file to directory
        /// </summary>
        /// <param name="fullFilePath">User backup file</param>
        /// <param name="errorHandler">Error handler</param>
        /// <returns>true if extracted, or false if not extracted</returns>
        public static bool ExtractUserBackupFile(this string fullFilePath, string outputDirectory, Action<string> errorHandler, int compressionLevel = 7)
        {
            // Same extraction loop as ExtractNNZipFileToDirectory, but entry names are used as
            // stored and files go straight into outputDirectory. Failures, a rejected path among
            // them, are passed to errorHandler and give false; files already written stay.
            try
            {
                ZipFile zipFile = null;
                try
                {
                    zipFile = new ZipFile(File.OpenRead(fullFilePath));
                    zipFile.Password = UserBackupPassword();

                    foreach (ZipEntry zipEntry in zipFile)
                    {
                        if (!zipEntry.IsFile)
                            continue;   // Ignore directories

                        String entryFileName = zipEntry.Name;

                        byte[] buffer = new byte[4096];     // 4K is optimum

                        //Get input stream....
                        Stream zipStream = zipFile.GetInputStream(zipEntry);

                        //Output path
                        String fullPathToLocation = Path.Combine(outputDirectory, entryFileName);

                        // Stops the whole restore at the first entry that resolves outside
                        // outputDirectory.
                        if (!IsPathInsideDirectory(fullPathToLocation, outputDirectory))
                            throw new InvalidDataException("Zip entry '" + entryFileName + "' points outside the output directory");

                        string directoryName = Path.GetDirectoryName(fullPathToLocation);
                        if (directoryName.Length > 0)
                        {
                            Directory.CreateDirectory(directoryName);
                        }

                        // Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
                        // of the file, but does not waste memory.
                        // The "using" will close the stream even if an exception occurs.
                        using (FileStream streamWriter = File.Create(fullPathToLocation))
                        {
                            StreamUtils.Copy(zipStream, streamWriter, buffer);
                        }
                    }
                }
                finally
                {
                    if (zipFile != null)
                    {
                        zipFile.IsStreamOwner = true; //Makes sure the Close() also closed the zip input stream by calling .Dispose()

                        zipFile.Close();
                    }
                }

                return true;
            }

            catch (Exception ex)
            {
                errorHandler(ex.ToString());

                return false;
            }
        }


        /// <summary>
        /// Writes pMkfs as UTF-8 into an AES-256 entry named pkfs.db, under a password built from
        /// keySeed; ReadPKFS needs the same seed. For null or empty text no entry is added, yet an
        /// empty archive is still created and true returned.
        /// </summary>
        internal static bool SaveFileNPPwds(this string path2SaveDNPwd, string keySeed, string pMkfs, int compressionLevel = 7)
        {
            using (var fs = File.Create(path2SaveDNPwd))
            using (var stream = new ZipOutputStream(fs))
            {
                stream.SetLevel(compressionLevel);

                // The entry is prepared before the length check and only added when there is text
                // to store.
                ZipEntry entry = new ZipEntry("pkfs.db") { DateTime = DateTime.Now, AESKeySize = AesKeySize };

                stream.Password = BuildKeyFilePassword(keySeed);

                if (pMkfs.SafeLength() > 0)
                {
                    stream.PutNextEntry(entry);
                    var dnMpPwd = System.Text.Encoding.UTF8.GetBytes(pMkfs);

                    byte[] bufferDNPwd = new byte[4096];
                    using (MemoryStream dnMkfs = new MemoryStream(dnMpPwd))
                        StreamUtils.Copy(dnMkfs, stream, bufferDNPwd);
                    stream.CloseEntry();
                }

                stream.IsStreamOwner = true;

                stream.Close();
            }

            return true;
        }

        /// <summary>
        /// Looks only for the exact, case-sensitive entry name pkfs.db and returns its text. A
        /// missing file, a different seed, a missing entry or any other failure gives null.
        /// </summary>
        internal static string ReadPKFS(this string pathDNPwd, string keySeed, int compressionLevel = 7)
        {
            try
            {
                ZipFile zipFile = null;
                try
                {
                    zipFile = new ZipFile(File.OpenRead(pathDNPwd)) { Password = BuildKeyFilePassword(keySeed) };

                    foreach (ZipEntry zipEntry in zipFile)
                    {
                        if (!zipEntry.IsFile)
                            continue;

                        if (zipEntry.Name != "pkfs.db")
                            continue;

                        Stream zipStream = zipFile.GetInputStream(zipEntry);

                        return new StreamReader(zipStream).ReadToEnd();
                    }
                }
                finally
                {
                    if (zipFile != null)
                    {
                        zipFile.IsStreamOwner = true; // Makes sure the Close() also closed the zip input stream by calling .Dispose()

                        zipFile.Close();
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Writes up to two AES-256 entries, noise.txt and machinenoise.txt, each only when its
        /// text is non-empty. A seed with content goes through BuildNoisePassword and an empty one
        /// gets the default password; ReadNoiseEntry makes the same choice, so reading needs the
        /// same seed.
        /// </summary>
        internal static bool SaveNoxie(this string path2SaveNoise, string keySeed, string noise, string machineNoise, int compressionLevel = 7)
        {
            using (var fs = File.Create(path2SaveNoise))
            using (var stream = new ZipOutputStream(fs))
            {
                stream.SetLevel(compressionLevel);

                if (keySeed.WithStringContent())
                    stream.Password = BuildNoisePassword(keySeed);
                else
                    stream.Password = DefaultNoisePassword();

                if (noise.SafeLength() > 0)
                {
                    ZipEntry entry = new ZipEntry("noise.txt") { DateTime = DateTime.Now };

                    entry.AESKeySize = AesKeySize;

                    stream.PutNextEntry(entry);

                    var dnNoise = System.Text.Encoding.UTF8.GetBytes(noise);
                    byte[] bufferNoise = new byte[4096];
                    using (MemoryStream dnNoiseStream = new MemoryStream(dnNoise))
                        StreamUtils.Copy(dnNoiseStream, stream, bufferNoise);

                    stream.CloseEntry();
                }

                if (machineNoise.SafeLength() > 0)
                {
                    ZipEntry machineEntry = new ZipEntry("machinenoise.txt") { DateTime = DateTime.Now };

                    machineEntry.AESKeySize = AesKeySize;

                    stream.PutNextEntry(machineEntry);

                    var dnMachineNoise = System.Text.Encoding.UTF8.GetBytes(machineNoise);
                    byte[] bufferMachineNoise = new byte[4096];
                    using (MemoryStream dnMachineNoiseStream = new MemoryStream(dnMachineNoise))
                        StreamUtils.Copy(dnMachineNoiseStream, stream, bufferMachineNoise);

                    stream.CloseEntry();
                }

                stream.IsStreamOwner = true;

                stream.Close();
            }

            return true;
        }

        /// <summary>
        /// Reads the noise.txt entry written by SaveNoxie.
        /// </summary>
        internal static string ReadNoise(this string pathNoise, string keySeed, int compressionLevel = 7)
        {
            return pathNoise.ReadNoiseEntry(keySeed, "noise.txt");
        }

        /// <summary>
        /// Reads the machinenoise.txt entry written by SaveNoxie.
        /// </summary>
        internal static string ReadMachineNoise(this string pathNoise, string keySeed, int compressionLevel = 7)
        {
            return pathNoise.ReadNoiseEntry(keySeed, "machinenoise.txt");
        }

        /// <summary>
        /// Opens the archive with the password chosen exactly as in SaveNoxie and returns the text
        /// of the entry named entryName. Returns null when that entry is absent or anything fails.
        /// </summary>
        private static string ReadNoiseEntry(this string pathNoise, string keySeed, string entryName, int compressionLevel = 7)
        {
            try
            {
                ZipFile zipFile = null;
                try
                {
                    zipFile = new ZipFile(File.OpenRead(pathNoise));

                    if (keySeed.WithStringContent())
                        zipFile.Password = BuildNoisePassword(keySeed);
                    else
                        zipFile.Password = DefaultNoisePassword();

                    foreach (ZipEntry zipEntry in zipFile)
                    {
                        if (!zipEntry.IsFile)
                            continue;

                        if (zipEntry.Name != entryName)
                            continue;

                        Stream zipStream = zipFile.GetInputStream(zipEntry);

                        return new StreamReader(zipStream).ReadToEnd();
                    }
                }
                finally
                {
                    if (zipFile != null)
                    {
                        zipFile.IsStreamOwner = true; // Makes sure the Close() also closed the zip input stream by calling .Dispose()

                        zipFile.Close();
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Reads the whole file as text and passes it to DecryptLicense; a read failure also gives
        /// null.
        /// </summary>
        internal static SyriraLicense LoadLicenseFile(this string path2file)
        {
            try
            {
                return path2file.ReadAllText().DecryptLicense();
            }
            catch
            {
                return null;
            }
        }

        internal static SyriraLicense DecryptLicense(this string src)
        {
            try
            {
                // The outer key layer comes off first and the inner one second, so the stored text
                // must have been encrypted with the inner key and then the outer key. A failure at
                // any step, JSON parsing included, yields null.
                return src.Decrypt(LicenseOuterKey()).Decrypt(LicenseInnerKey()).JsonDeserialize<SyriraLicense>();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Extracts a zip with FastZip and no password, recreating folder entries that hold no
        /// files; exceptions propagate, and the output directory is returned as given.
        /// </summary>
        public static string ExtractZipFileToDirectory(this string zipFilename, string outputDirectory)
        {
            FastZip fz = new FastZip();
            fz.CreateEmptyDirectories = true;
            fz.ExtractZip(zipFilename, outputDirectory, string.Empty);
            return outputDirectory;
        }

        /// <summary>
        /// Zips the folder and its subfolders (the true argument) into outputZipFullPath with no
        /// password, keeping empty folders, and returns that path.
        /// </summary>
        public static string CompressDirectoryToZipFile(this string filesDirectory, string outputZipFullPath)
        {
            FastZip fz = new FastZip();
            fz.CreateEmptyDirectories = true;
            fz.CreateZip(outputZipFullPath, filesDirectory, true, string.Empty);
            return outputZipFullPath;
        }

        internal static CustomCategory ReadCustomCategoryPacket(this string pathtodpm)
        {
            try
            {
                // The file is text encrypted with CustomCategoryKey. SaveCustomCategoryPacket writes that same
                // format, and any failure returns null.
                return pathtodpm.ReadAllText().Decrypt(CustomCategoryKey()).JsonDeserialize<CustomCategory>();
            }
            catch
            {
                return null;
            }
        }

        internal static bool SaveCustomCategoryPacket(this CustomCategory category, string path2save)
        {
            try
            {
                // Reverse of ReadCustomCategoryPacket: JSON text encrypted with the same key and
                // written to the file; any failure gives false.
                category.JsonSerialize().Encrypt(CustomCategoryKey()).WriteAllText(path2save);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the text of the first file entry whatever its name, which is the pkfs.lohi entry
        /// SavePassed writes. Any failure, or an archive without file entries, gives null.
        /// </summary>
        internal static string ReadPassed(this string pathDNPwd)
        {
            try
            {
                ZipFile zipFile = null;

                try
                {
                    zipFile = new ZipFile(File.OpenRead(pathDNPwd));

                    zipFile.Password = PassedFilePassword();

                    foreach (ZipEntry zipEntry in zipFile)
                    {
                        if (!zipEntry.IsFile) continue;

                        Stream zipStream = zipFile.GetInputStream(zipEntry);

                        return new StreamReader(zipStream).ReadToEnd();
                    }
                }
                finally
                {
                    if (zipFile != null)
                    {
                        zipFile.IsStreamOwner = true; // Makes sure the Close() also closed the zip input stream by calling .Dispose()

                        zipFile.Close();
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Here the text is the extended value and the path is the argument, the reverse of
        /// SaveFileNPPwds. It writes one AES-256 entry, pkfs.lohi, even for empty text; a null
        /// pMkfs makes GetBytes throw, which becomes false.
        /// </summary>
        internal static bool SavePassed(this string pMkfs, string path2SaveDNPwd, int compressionLevel = 7)
        {
            try
            {
                using (var fs = File.Create(path2SaveDNPwd))
                using (var stream = new ZipOutputStream(fs))
                {
                    stream.SetLevel(compressionLevel);

                    stream.Password = PassedFilePassword();

                    var dnMpPwd = System.Text.Encoding.UTF8.GetBytes(pMkfs);

                    // Size is the UTF-8 byte count copied below.
                    ZipEntry entry = new ZipEntry("pkfs.lohi") { DateTime = DateTime.Now, Size = dnMpPwd.Length, AESKeySize = AesKeySize };

                    byte[] bufferDNPwd = new byte[4096];

                    stream.PutNextEntry(entry);

                    using (MemoryStream dnMkfs = new MemoryStream(dnMpPwd))
                        StreamUtils.Copy(dnMkfs, stream, bufferDNPwd);

                    stream.CloseEntry();

                    stream.IsStreamOwner = true;

                    stream.Close();
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Passwords

        /// <summary>
        /// Each password method returns a fixed string, and each writer and its reader call the
        /// same one, so changing a value makes archives already written with it unreadable.
        /// </summary>
        private static string LanguagePackPassword()
        {
            return "<language-pack-password>";
        }

        /// <summary>
        /// Shared by GenerateZipFileFromNNDirectory and ExtractNNZipFileToDirectory.
        /// </summary>
        private static string NeuralNetworkPackPassword()
        {
            return "<neural-network-pack-password>";
        }

        /// <summary>
        /// Shared by the English grammar model writer and reader.
        /// </summary>
        private static string GrammarModelPassword()
        {
            return "<grammar-model-password>";
        }

        /// <summary>
        /// Shared by the backup writer, the validity check and the backup extractor.
        /// </summary>
        private static string UserBackupPassword()
        {
            return "<user-backup-password>";
        }

        /// <summary>
        /// Builds the password from the seed's shape. The lower-cased seed is split on the
        /// separator and the first character of each part is kept. Exactly five parts are required,
        /// or the result is null, and the five initials are interleaved in order with the four
        /// fixed noise parts.
        /// </summary>
        private static string BuildNoisePassword(string seed)
        {
            seed = seed.ToLower();

            // Guid's default format puts a hyphen after the first eight digits, so this picks the
            // hyphen. Example: abcd1234-ef56-7890-1a2b-3c4d5e6f7a8b splits into five parts with
            // initials a, e, 7, 1 and 3.
            char separator = Guid.Empty.ToString()[8];
            List<char> initials = seed.Split(separator).SafeConvertAll<string, char>(part => part[0]);

            // A seed with four or six hyphen-separated parts gives null instead of a password.
            if (initials.SafeCount<char>() != 5)
                return null;

            return string.Concat(new string[]
            {
                initials[0].ToString(), NoisePasswordPart1(),
                initials[1].ToString(), NoisePasswordPart2(),
                initials[2].ToString(), NoisePasswordPart3(),
                initials[3].ToString(), NoisePasswordPart4(),
                initials[4].ToString()
            });
        }

        private static string NoisePasswordPart1()
        {
            return "<noise-password-part-1>";
        }

        private static string NoisePasswordPart2()
        {
            return "<noise-password-part-2>";
        }

        private static string NoisePasswordPart3()
        {
            return "<noise-password-part-3>";
        }

        private static string NoisePasswordPart4()
        {
            return "<noise-password-part-4>";
        }

        /// <summary>
        /// Used by SaveNoxie and ReadNoiseEntry whenever the seed has no content.
        /// </summary>
        private static string DefaultNoisePassword()
        {
            return "<default-noise-password>";
        }

        /// <summary>
        /// Same construction as BuildNoisePassword, with the key file parts between the five
        /// initials. SaveFileNPPwds and ReadPKFS rely on it giving the same string for the same
        /// seed; letter case does not matter because the seed is lower-cased.
        /// </summary>
        private static string BuildKeyFilePassword(string seed)
        {
            seed = seed.ToLower();

            char separator = Guid.Empty.ToString()[8];
            List<char> initials = seed.Split(separator).SafeConvertAll<string, char>(part => part[0]);

            // Any count other than five gives null here as well.
            if (initials.SafeCount<char>() != 5)
                return null;

            return string.Concat(new string[]
            {
                initials[0].ToString(), KeyFilePasswordPart1(),
                initials[1].ToString(), KeyFilePasswordPart2(),
                initials[2].ToString(), KeyFilePasswordPart3(),
                initials[3].ToString(), KeyFilePasswordPart4(),
                initials[4].ToString()
            });
        }

        private static string KeyFilePasswordPart1()
        {
            return "<key-file-password-part-1>";
        }

        private static string KeyFilePasswordPart2()
        {
            return "<key-file-password-part-2>";
        }

        private static string KeyFilePasswordPart3()
        {
            return "<key-file-password-part-3>";
        }

        private static string KeyFilePasswordPart4()
        {
            return "<key-file-password-part-4>";
        }

        /// <summary>
        /// The inner key is removed second in DecryptLicense.
        /// </summary>
        private static string LicenseInnerKey()
        {
            return "<license-inner-key>";
        }

        /// <summary>
        /// The outer key is removed first in DecryptLicense.
        /// </summary>
        private static string LicenseOuterKey()
        {
            return "<license-outer-key>";
        }

        /// <summary>
        /// Shared by ReadCustomCategoryPacket and SaveCustomCategoryPacket.
        /// </summary>
        private static string CustomCategoryKey()
        {
            return "<custom-category-key>";
        }

        /// <summary>
        /// Shared by GenerateAbstractorZipFile and ExtractAbstractorZipFile.
        /// </summary>
        private static string AbstractorPassword()
        {
            return "<abstractor-password>";
        }

        /// <summary>
        /// Shared by ReadPassed and SavePassed.
        /// </summary>
        private static string PassedFilePassword()
        {
            return "<passed-file-password>";
        }

        #endregion
    }
}
