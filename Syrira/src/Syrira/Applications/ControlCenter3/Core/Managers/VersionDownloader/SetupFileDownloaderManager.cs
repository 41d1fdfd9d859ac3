/*
 * Downloads the installer for a newer recorded version and reports progress to the tray bar
 * through the peripherals client. Downloads start with the multi-part downloader and fall back to
 * the single-threaded one on error. The last successful URL and file path are kept, so a repeat
 * request for that URL with the file still on disk completes at once. IsDownloading blocks a
 * second download from starting while one is running.
 */
using Downloader.Example;
using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Applications.ControlCenter3.Core.Managers.TrayProgressBar;
using Syrira.Data.ConfigurationDB.CustomMade;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using ResilientFileDownloader.SingleThreadedDownloader;
using System;

namespace Syrira.Applications.ControlCenter3.Core.Managers.VersionDownloader
{
    public class SetupFileDownloaderManager
    {
        private SetupFileDownloaderManager()
        {
        }

        public static volatile SetupFileDownloaderManager Instance = new SetupFileDownloaderManager();

        public bool IsDownloading
        {
            get;
            private set;
        } = false;
        public string LastDownloaded_Url
        {
            get;
            private set;
        }
        public string LastDownloaded_SetupPath
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns false and starts nothing when a download is already running, no newer version is
        /// recorded, the version data is missing or the edition's URL is empty. Otherwise it
        /// returns what Async_DownloadSyriraVersion returns.
        /// </summary>
        public bool Async_DownloadLatestSyriraVersion(Action<string> completedAction, Action errorAction)
        {
            if (IsDownloading)
            {
                return false;
            }
            if (!VersionDetailsDownloaderManager.Instance.IsThereNewVersionOfSyriraAvailable())
            {
                return false;
            }
            SyriraApplicationVersionEntry newVersionData = VersionDetailsDownloaderManager.Instance.NewVersionData();
            if (newVersionData == null)
            {
                return false;
            }
            string urlForCurrentEdition = GetUrlForCurrentEdition(newVersionData);
            if (urlForCurrentEdition.IsNullOrEmpty())
            {
                return false;
            }            
            var displayLabelForDownload = StringExtentions.SafeFormat("Downloading setup file for version: v{0}", newVersionData.Version);
            return Async_DownloadSyriraVersion(urlForCurrentEdition,
                progressHandler: (mult) =>
                {
                    TrayProgressBarManager.Instance.OnDemandProgressSync();
                    // Each progress report wakes the tray thread and sends sizes truncated from
                    // KiB to whole MiB, e.g. 3500 of 10240 KiB becomes 3 of 10.
                    AdapterPeripheralsWcfClient.Instance.SetProgress(displayLabelForDownload, (int)(mult.AlreadyDownloadedSizeInKiB / 1024), (int)(mult.TotalDownloadSizeInKiB / 1024));
                },
                completedAction: completedAction,
                errorAction: () =>
                {
                    // On failure the tray progress is stopped before the caller's error action
                    // runs.
                    AdapterPeripheralsWcfClient.Instance.StopProgress();
                    errorAction();
                });
        }

        public void CancelActiveDownload()
        {
            // Sets a static abort flag on the multi-part downloader and clears the cached URL and
            // path, so the next request downloads again.
            MultiPartDownloader.AbortAllDownloads = true;
            IsDownloading = false;
            LastDownloaded_SetupPath = null;
            LastDownloaded_Url = null;           
        }

        public bool Async_DownloadSyriraVersion(string url, Action<MultiPartDownloadProgress> progressHandler,  Action<string> completedAction, Action errorAction)
        {
            // A cache hit calls completedAction synchronously on the caller's thread and leaves
            // IsDownloading unchanged.
            if (url == LastDownloaded_Url && FileExtentions.IsFileExists(LastDownloaded_SetupPath))
            {
                completedAction(LastDownloaded_SetupPath);
                return true;
            }
            string targetFolder = FileSystem.ControlCenterFileSystemManager.Instance.GetSessionFolderForDownloads();
            IsDownloading = true;
            MultiPartDownloader.MultiPartDownload(url, targetFolder, progressHandler,
                downloadCompletedAction: (path) =>
                {
                    IsDownloading = false;
                    LastDownloaded_Url = url;
                    LastDownloaded_SetupPath = path;
                    completedAction(path);
                },
                errorAction: (err) =>
                {
                    // The multi-part error is discarded and the same URL and folder are retried
                    // with the single-threaded downloader. Only a failure of this retry clears the
                    // cache and reaches errorAction.
                    SingleThreadedDownloadServices.Instance.DownloadAsync(url, targetFolder, progressHandler, 
                        downloadCompletedAction: (path) =>
                        {
                            IsDownloading = false;
                            LastDownloaded_Url = url;
                            LastDownloaded_SetupPath = path;
                            completedAction(path);
                        }, 
                        errorAction: (error)=>
                        {
                            IsDownloading = false;
                            LastDownloaded_Url = null;
                            LastDownloaded_SetupPath = null;
                            errorAction();
                        });
                });
            // True means a download was started, not that it succeeded; the result arrives through
            // the callbacks.
            return true;
        }

        private string GetUrlForCurrentEdition(SyriraApplicationVersionEntry entry)
        {
            // The Universal edition uses its own installer on any OS. Other editions pick an
            // installer by OS bitness, using x86 on 32-bit systems.
            if (Configuration.ConfigManager.Instance.Edition == SyriraEditionType.Universal)
            {
                return entry.UniversalInstallerUrl;
            }
            else if(!Environment.Is64BitOperatingSystem)
            {
                return entry.X86InstallerUrl;
            }
            else
            {
                return entry.X64InstallerUrl;
            }
        }
    }
}
