/*
 * Stores the latest update description, fetched as JSON from the update server, in the version
 * configuration, and answers whether it names a newer version than the one installed. Start
 * fetches once and registers a background task that repeats every 12 hours. Each scheduled run
 * takes a lock and fetches only when the configured interval since the last check has passed.
 * OnDemandCheckForNewVersion fetches at once, with neither the lock nor the interval check.
 * Readers deserialize the stored JSON on each call.
 */
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Data.ConfigurationDB;
using Syrira.Data.ConfigurationDB.CustomMade;
using Syrira.Infra.CommonExtensions;
using System;
using System.Configuration;
using System.Globalization;

namespace Syrira.Applications.ControlCenter3.Core.Managers.VersionDownloader
{
    public class VersionDetailsDownloaderManager
    {
        public const string UpdatesServerAddressSettingKey = "UpdatesServerAddress";

        /// <summary>
        /// The host of the update feed: the appSettings value UpdatesServerAddress, else the
        /// product's address. May be set before a check.
        /// </summary>
        public static string UpdatesServerAddress = ConfigurationManager.AppSettings[UpdatesServerAddressSettingKey] ?? "https://updates.example/";
        
        private VersionDetailsDownloaderManager()
        {
        }

        public static volatile VersionDetailsDownloaderManager Instance = new VersionDetailsDownloaderManager();

        private readonly object mEntryPointSync = new object();

        public bool IsThereNewVersionOfSyriraAvailable()
        {
            var newVersionEntry = NewVersionData();
            if (newVersionEntry == null)
            {
                return false;
            }
            double currentInstalledVersion = Configuration.ConfigManager.Instance.Version.Syrira_VersionNumber;
            // Versions compare as doubles: a recorded 3.5 against an installed 3.4 counts as new,
            // while equal values do not.
            return newVersionEntry.Version > currentInstalledVersion;
        }

        public bool IsSyriraUpToDate()
        {
            return !IsThereNewVersionOfSyriraAvailable();
        }

        public SyriraApplicationVersionEntry NewVersionData()
        {
            string lastUpdateData = Configuration.ConfigManager.Instance.Version.Updates_LastUpdateDataAsJson;
            if (lastUpdateData.IsNullOrEmpty())
            {
                return null;
            }
            SyriraApplicationVersionEntry localUpdateEntry = JsonExtensions.JsonDeserialize<SyriraApplicationVersionEntry>(lastUpdateData);
            // Null or empty-marked entries count as having no update data, so callers get null and
            // report no new version.
            if (localUpdateEntry == null || localUpdateEntry.IsEmpty())
            {
                return null;
            }
            return localUpdateEntry;
        }

        public void Start()
        {
            DownloadUpdateDetailsFile();
            BackgroundTasks.BackgroundTasksManager.Instance.RegisterTask(new BackgroundTasks.ControlCenterTask()
            {
                Action = DownloadUpdateDetailsFile,
                Interval = TimeSpan.FromHours(12),
                TaskName = BackgroundTasks.ControlCenterTaskName.CheckForNewVersion
            });
        }

        private void DownloadUpdateDetailsFile()
        {
            // The lock makes scheduled fetches run one at a time; the on-demand path does not take
            // it.
            lock (mEntryPointSync)
            {
                SafeCodeRunner.Run(()=> MainCode());
            }
        }

        public bool OnDemandCheckForNewVersion()
        {
            return RunOnDemandCodeInTryCatch();
        }

        private static bool RunOnDemandCodeInTryCatch()
        {
            using (var wc = new System.Net.WebClient())
            {
                try
                {
                    // The URL carries the lower-cased edition name and the installed version
                    // number. The version is formatted with the invariant culture, so its decimal
                    // separator is always a dot.
                    var url = StringExtentions.SafeFormat(UpdatesServerAddress + "assets/static/varBin/updates_{0}.0.json?webSafe={1}", Configuration.ConfigManager.Instance.Edition.ToString().ToLower(), Configuration.ConfigManager.Instance.Version.Syrira_VersionNumber.ToString(CultureInfo.InvariantCulture));
                    var json = wc.DownloadString(url);
                    // Only a non-empty reply is stored, together with the check time. An empty
                    // reply or any exception, such as a network failure, leaves the stored data
                    // unchanged and returns false.
                    if (!json.IsNullOrEmpty())
                    {
                        var configVersion = Configuration.ConfigManager.Instance.Version;
                        configVersion.Updates_LastUpdateDataAsJson = json;
                        configVersion.Updates_LastTimeChecked = DateTime.Now;
                        Configuration.ConfigManager.Instance.UpdateVersion(configVersion, false);
                        return true;
                    }
                }
                catch (Exception)
                {
                }
                return false;
            }
        }

        public void Shutdown()
        {
        }

        private bool IsVersionDownloadShouldBeRun()
        {
            var versionConfig = Configuration.ConfigManager.Instance.Version;
            // Skips the fetch while fewer hours than the configured interval have passed, e.g. 5 h
            // since the last check with a 24 h interval. So the 12-hour task fetches only once the
            // interval has elapsed.
            if (versionConfig.Updates_LastTimeChecked.RelativeToNow().TotalHours < versionConfig.Updates_IntervalBetweenChecks_InHours)
            {
                return false;
            }
            return true;
        }

        private void MainCode()
        {
            if (!IsVersionDownloadShouldBeRun())
            {
                return;
            }
            RunOnDemandCodeInTryCatch();            
        }
    }
}
