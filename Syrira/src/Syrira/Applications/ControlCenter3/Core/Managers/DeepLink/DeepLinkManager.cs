using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Research.DeepLink.Console;
using Syrira.Research.DeepLink.Console.Core;

namespace Syrira.Applications.ControlCenter3.Core.Managers.DeepLink
{
    public class DeepLinkManager
    {
        public static volatile DeepLinkManager Instance = new DeepLinkManager();
        #region Settings

        private Thread m_DeepLinkThread = null;
        private bool IsRunning = false;
        private const int Daysmuch = 9999;
        private bool RunInLowProfileMode = false;
        private readonly Dictionary<DeepLinkApplication, int> m_OnTopOfPreviouslyLearnt = new Dictionary<DeepLinkApplication, int>();
        #endregion

        #region Init

        private DeepLinkManager()
        {

        }

        #endregion

        #region API

        /// <summary>
        /// Runs at most one pass per process: IsRunning is set here and never cleared, so later
        /// calls return early. Word is processed before Outlook, and Outlook 365 is tried only if
        /// classic Outlook fed nothing.
        /// </summary>
        public void RunDeepLink(bool firstTimeActivation = false)
        {
            if (!IsLicenseValidForDeepLinkAction())
                return;

            IsRunning = true;

            //init
            DeepLinkController.Instance.Initialize(
                descriptions =>
                    AdapterPeripheralsWcfClient.Instance.Services_DetectDominatingLanguage(descriptions));

            //note: we need to set up 2 cycles for Outlook in one shot, for Outlook 32-bit and Outlook 365 simulated
            m_DeepLinkThread = new Thread(() =>
                {
                    // WORD
                    if (RunDeepLink_Internal(DeepLinkApplication.Word, firstTimeActivation))
                        AdapterPeripheralsWcfClient.Instance.Services_SyncCorpusWithLanguageSettings(true);

                    // OUTLOOK
                    Thread.Sleep(TimeSpan.FromSeconds(5));

                    // Short-circuit: Outlook365 is attempted only when the Outlook pass returns
                    // false (already done, nothing found, or failed).
                    if (RunDeepLink_Internal(DeepLinkApplication.Outlook, false)
                        || RunDeepLink_Internal(DeepLinkApplication.Outlook365, false))
                        AdapterPeripheralsWcfClient.Instance.Services_SyncCorpusWithLanguageSettings(true);
                }) { IsBackground = true };
            m_DeepLinkThread.Start();
        }

        #endregion

        #region Internal Tasks
        public void RequestDocumentsLearningInLowProfile()
        {
            RunInLowProfileMode = true;
        }
        /// <summary>
        /// Despite the name, this also refuses while a pass is running, for Trial edition, and when
        /// the user has not allowed access to recent documents and e-mails.
        /// </summary>
        private bool IsLicenseValidForDeepLinkAction()
        {
            if (IsRunning)
                return false;

            if (ConfigManager.Instance.Edition == SyriraEditionType.Trial)
                return false;

            if (ConfigManager.Instance.Master.General_LetSyriraAccessRecentDocumentsAndEmails == false)
                return false;

            //If there are any of the three programs exist (word/outlook/365)
            //its feasible to continue with this adapter
            {
                // A missing progress file means that application has not been processed yet, so
                // one unprocessed application is enough to allow a run. Returns false only when
                // all three files already exist.
                if (!DeepLinkApplication.Word.HasDocumentsFile())
                    return true;

                if (!DeepLinkApplication.Outlook.HasDocumentsFile())
                    return true;

                if (!DeepLinkApplication.Outlook365.HasDocumentsFile())
                    return true;

                return false;
            }
        }
        /// <summary>
        /// Returns true only when at least one document was fed. Returns false when access is
        /// disabled or this application already has a progress file. Exceptions are handled by
        /// SafeCodeRunner.
        /// </summary>
        private bool RunDeepLink_Internal(DeepLinkApplication application, bool firstTimeActivation = false)
        {
            return SafeCodeRunner.Run(() =>
            {
                if (!ConfigManager.Instance.Master.General_LetSyriraAccessRecentDocumentsAndEmails)
                    return false;


                // The progress file is the "already done" marker, so each application is learned
                // at most once.
                if (application.HasDocumentsFile())
                    return false;

                int adapterValue = (int)application.ToAdapterName();

                int dataType = application.GetFeedIntervalDays();

                Stopwatch sw = Stopwatch.StartNew();

                List<DocumentToLearn> articlesToLearn = DeepLinkController.Instance.SmartEvaluateDocumentsToLearn(application, 90, 180);

                // Measures only the time taken to evaluate documents, not the feeding time. It is
                // written into the progress file as "Learnt <seconds>".
                double howMuchSecActuallyItTook = sw.Elapsed.TotalSeconds;

                // Low-profile throttling is skipped on first activation so the initial setup is
                // not slowed down.
                if(RunInLowProfileMode && !firstTimeActivation)
                    Thread.Sleep(TimeSpan.FromSeconds(30));

                // Keeps the first count seen per application.
                // HowMuchTimeRequiredForWordDocumentsToCompleteInSeconds uses it as the baseline.
                lock (m_OnTopOfPreviouslyLearnt)
                    if (!m_OnTopOfPreviouslyLearnt.ContainsKey(application))
                        m_OnTopOfPreviouslyLearnt.Add(application,articlesToLearn.SafeCount());

                if (articlesToLearn.SafeAny())
                {
                    // Feeds the oldest edits first.
                    articlesToLearn = articlesToLearn.OrderBy(x => x.LastEdited).ToList();
                    

                    for (int i = 0; i < articlesToLearn.Count; i++)
                    {
                        var doc = articlesToLearn[i];

                        AdapterPeripheralsWcfClient.Instance.Services_FeedDocumentToStore(
                            doc.Language3Iso,
                            adapterValue,
                            doc.DocumentPath,
                            doc.DocumentContent,
                            dataType,
                            doc.LastEdited);
                        // For example, 50 documents in low-profile mode add about 50 × 20 s,
                        // roughly 17 minutes, plus the 30 s wait before the loop.
                        if (RunInLowProfileMode && !firstTimeActivation)
                            Thread.Sleep(TimeSpan.FromSeconds(20));
                    }
                }

                // Written even when nothing was found, in which case the file contains just "." so
                // the application is not re-evaluated.
                application.WriteDocumentsFile(articlesToLearn, (int)Math.Round(howMuchSecActuallyItTook));
                return articlesToLearn.SafeCount() > 0;
            });
        }

        /// <summary>
        /// Returns 0 when Word is done or the edition is Trial. Returns Daysmuch (9999) while the
        /// Word pass has not yet recorded a baseline in this process.
        /// </summary>
        public int HowMuchTimeRequiredForWordDocumentsToCompleteInSeconds()
        {
            if (ConfigManager.Instance.Edition == SyriraEditionType.Trial)
                return 0;

            if (DeepLinkApplication.Word.HasDocumentsFile())
                return 0;

            int previouslyLearnt;
            lock (m_OnTopOfPreviouslyLearnt)
                if (!m_OnTopOfPreviouslyLearnt.TryGetValue(DeepLinkApplication.Word, out previouslyLearnt))
                    return Daysmuch; 

            int adapterValue = (int)DeepLinkApplication.Word.ToAdapterName();

            return AdapterPeripheralsWcfClient.Instance.Services_TimeLeftToFeedRemainingDocuments(adapterValue,
                previouslyLearnt);
        }

        internal Dictionary<string, int> GetStoredTimesLeft()
        {
            var list = new Dictionary<string, int>();

            if (ConfigManager.Instance.Edition == SyriraEditionType.Trial)
                return list;

            int word = GetRecentDeepLinkLearningAnalyticsPackage(DeepLinkApplication.Word);
            if (word > 0)
                list.Add("msword", word);

            int excel = GetRecentDeepLinkLearningAnalyticsPackage(DeepLinkApplication.Excel);
            if (excel > 0)
                list.Add("excel", excel);

            int outlook = GetRecentDeepLinkLearningAnalyticsPackage(DeepLinkApplication.Outlook);
            if (outlook > 0)
                list.Add("msoutlook", outlook);

            int outlook365 = GetRecentDeepLinkLearningAnalyticsPackage(DeepLinkApplication.Outlook365);
            if (outlook365 > 0)
                list.Add("outlook365", outlook365);

            return list;
        }

        internal Dictionary<string, int> GetStoredDocumentCounts()
        {
            var list = new Dictionary<string, int>();

            if (ConfigManager.Instance.Edition == SyriraEditionType.Trial)
                return list;

            int word = GetSmartDeepLinkLearningAnalyticsPackage(DeepLinkApplication.Word);
            if (word > 0)
                list.Add("msword", word);

            int excel = GetSmartDeepLinkLearningAnalyticsPackage(DeepLinkApplication.Excel);
            if (excel > 0)
                list.Add("excel", excel);

            int outlook = GetSmartDeepLinkLearningAnalyticsPackage(DeepLinkApplication.Outlook);
            if (outlook > 0)
                list.Add("msoutlook", outlook);

            int outlook365 = GetSmartDeepLinkLearningAnalyticsPackage(DeepLinkApplication.Outlook365);
            if (outlook365 > 0)
                list.Add("outlook365", outlook365);

            return list;

        }
        /// <summary>
        /// Reads the seconds figure from a progress file's "Learnt N" header. Returns 0 if the file
        /// is missing, has only one line (such as the "." placeholder), or has an unexpected
        /// header.
        /// </summary>
        private int GetRecentDeepLinkLearningAnalyticsPackage(DeepLinkApplication app)
        {
            return SafeCodeRunner.Run(() =>
            {
                var path = app.GetDocumentsFilePath();

                if (!path.IsFileExists())
                    return 0;

                List<string> lines = path.TrimReadAllNonEmptyLines();

                if (lines.IsNullOrEmpty())
                    return 0;

                if (lines.SafeCount() == 1)
                    return 0;

                if (!lines[0].StartsWith("Learnt "))
                    return 0;

                // For example, "Learnt 42" splits into the single entry "42", which parses to 42.
                string[] numberAsString = lines[0].Split(new[] { "Learnt " }, StringSplitOptions.RemoveEmptyEntries);
                if (numberAsString.Length == 1)
                    return numberAsString[0].ParseToInteger();

                return 0;
            });
        }
        /// <summary>
        /// Counts the per-document lines after the header. Lines of 5 characters or fewer are not
        /// counted.
        /// </summary>
        private int GetSmartDeepLinkLearningAnalyticsPackage(DeepLinkApplication app)
        {
            return SafeCodeRunner.Run(() =>
            {
                var path = app.GetDocumentsFilePath();

                if (!path.IsFileExists())
                    return 0;

                List<string> lines = path.TrimReadAllNonEmptyLines();

                if (lines.IsNullOrEmpty())
                    return 0;

                if (lines.SafeCount() == 1)
                    return 0;

                return lines.Skip(1).Count(x => x.SafeLength() > 5);
            });
        }
        #endregion
    }

}

internal static class DeepLinkApplicationExtensions
{
    internal static AdapterName ToAdapterName(this DeepLinkApplication a)
    {
        switch (a)
        {
            case DeepLinkApplication.Word:
                return AdapterName.DeepLink_Word;
            case DeepLinkApplication.Outlook:
                return AdapterName.DeepLink_Outlook;
            case DeepLinkApplication.Outlook365:
                return AdapterName.DeepLink_Outlook365;
            default:
                // Only Word, Outlook and Outlook365 are mapped. Other values, such as Excel, throw
                // here.
                throw new ArgumentOutOfRangeException(nameof(a), a, null);
        }
    }

    internal static int GetFeedIntervalDays(this DeepLinkApplication a)
    {
        switch (a)
        {
            case DeepLinkApplication.Word:
                return 5;
            case DeepLinkApplication.Outlook:
                return 4;
            case DeepLinkApplication.Outlook365:
                return 5;
            default:
                throw new ArgumentOutOfRangeException(nameof(a), a, null);
        }
    }
    /// <summary>
    /// File format: the first line is "Learnt &lt;seconds&gt;", followed by one line per document
    /// as "langHash/pathHash/contentLength". Only hashes and a length are stored, not the text
    /// itself.
    /// </summary>
    internal static void WriteDocumentsFile(this DeepLinkApplication a, List<DocumentToLearn> docs, int howMuchSecTook)
    {
        string filePath = a.GetDocumentsFilePath();

        // The "." placeholder makes the file exist, marking the application as done, while the
        // readers above treat it as having no data.
        string content = ".";
        if (docs.SafeAny())
        {
            List<string> lines = new List<string>(); // combining file format Learnt before + per item a line of its = path, lastedit, content.length
            lines.Add(string.Concat("Learnt ", howMuchSecTook));
            lines.AddRange(docs.SafeConvertAll(
                c => "{0}/{1}/{2}".SafeFormat(
                    c.Language3Iso.ToDeterministicHash(),
                    c.DocumentPath.ToDeterministicHash(),
                    c.DocumentContent.SafeLength())));
            content = lines.JoinByString(Environment.NewLine);
        }

        content.WriteAllText(filePath);
    }
    internal static bool HasDocumentsFile(this DeepLinkApplication a)
    {
        string filePath = a.GetDocumentsFilePath();

        return filePath.IsFileExists();
    }
    internal static string GetDocumentsFilePath(this DeepLinkApplication a)
    {
        return ControlCenterFileSystemManager.Instance.GetWriteableDeepLinkProgressFolderAppDataPath()
            .AppendPath("progress_{0}.txt".SafeFormat(((int)a)));
    }
}
