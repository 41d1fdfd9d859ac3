using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Model.OnDemandLearning;

namespace Syrira.Research.DeepLink.Console.Core
{
    /// <summary>
    /// Picks the documents a user worked on lately, from the shortcuts in the user's Recent folder,
    /// and reads their text. Word documents (.docx) are read as the category import reads them; mail and
    /// spreadsheets need their Office application, which is not read here, so they give no
    /// documents.
    /// </summary>
    public class DeepLinkController
    {
        #region Singleton

        public static volatile DeepLinkController Instance = new DeepLinkController();

        #endregion

        #region Settings

        private Func<string[], string> mLanguageDetector;

        #endregion

        #region Init

        private DeepLinkController()
        {
        }

        #endregion

        #region API

        public void Initialize(Func<string[], string> languageDetector)
        {
            mLanguageDetector = languageDetector;
        }

        /// <summary>
        /// The most recently edited documents of the application, at most maxDocuments of them and
        /// none edited more than maxDaysBack days ago, each with its text and detected language.
        /// </summary>
        public List<DocumentToLearn> SmartEvaluateDocumentsToLearn(DeepLinkApplication application, int maxDaysBack, int maxDocuments)
        {
            if (application != DeepLinkApplication.Word)
                return new List<DocumentToLearn>();

            string recentFolder = Environment.GetFolderPath(Environment.SpecialFolder.Recent);
            if (!Directory.Exists(recentFolder))
                return new List<DocumentToLearn>();

            DateTime oldest = DateTime.Now.AddDays(-maxDaysBack);

            var documents = Directory.GetFiles(recentFolder, "*.lnk")
                .Select(TryResolveShortcut)
                .Where(path => path.WithStringContent() && Path.GetExtension(path).IgnoreCaseEquals(".docx") && path.IsFileExists())
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .Select(path => new DocumentToLearn { DocumentPath = path, LastEdited = File.GetLastWriteTime(path) })
                .Where(doc => doc.LastEdited >= oldest)
                .OrderByDescending(doc => doc.LastEdited)
                .Take(maxDocuments)
                .ToList();

            foreach (var doc in documents)
            {
                doc.DocumentContent = ReadWordDocumentText(doc.DocumentPath);
                doc.Language3Iso = mLanguageDetector == null ? null : mLanguageDetector(new[] { doc.DocumentContent });
            }

            return documents.Where(doc => doc.DocumentContent.WithStringContent()).ToList();
        }

        #endregion

        #region Internal

        private static string TryResolveShortcut(string lnkPath)
        {
            try
            {
                return ResolveShortcutHelper.ResolveShortcut(lnkPath);
            }
            catch
            {
                return null;
            }
        }

        private static string ReadWordDocumentText(string path)
        {
            try
            {
                return ImportContentMainService.ReadText(path).Trim();
            }
            catch
            {
                return null;
            }
        }

        #endregion
    }
}
