// Example of part 002 (the Control Center core): starts the Central Service, invite and update server stand-ins at the
// addresses of its appSettings, then does the Control Center's start: configuration,
// post-installation, licence, personal statistics, invites, the network report and the version check.
// usage: ControlCenterExample <dataFolder> <trialStartedDaysAgo> <minutesGainedToday,Yesterday,...> <installedVersion>
//        <versionInTheUpdateFeed> <yourEmail> <friendEmail> [<friendEmail>...]
namespace Syrira.Examples.ControlCenter
{
    #region

    using System;
    using System.Configuration;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Microsoft.Win32;
    using Syrira.Adapter.CentralWcfConnector.CentralPeripheralsWcfRef;
    using Syrira.Adapter.CentralWcfConnector.Clients;
    using Syrira.Applications.ControlCenter3.Core.Managers;
    using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
    using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter;
    using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
    using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
    using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
    using Syrira.Applications.ControlCenter3.Core.Managers.VersionDownloader;
    using Syrira.Corpus.Common;
    using Syrira.Data.ConfigurationDB;
    using Syrira.Infra.CommonUtilities;
    using Syrira.Model.Semantix.IO;
    using Syrira.Stubs.Servers.CentralService;
    using Syrira.Stubs.Servers.InviteService;

    #endregion

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 7)
            {
                Console.WriteLine("usage: ControlCenterExample <dataFolder> <trialStartedDaysAgo> <minutesGainedToday,Yesterday,...> <installedVersion> <versionInTheUpdateFeed> <yourEmail> <friendEmail>...");
                return 1;
            }

            string dataFolder = Path.GetFullPath(args[0]);
            var minutesPerDay = args[2].Split(',').Select(int.Parse).ToList();
            double installed = double.Parse(args[3], CultureInfo.InvariantCulture);

            // The product's data dir, as the installer sets it.
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Syrira"))
            {
                key.SetValue("SyriraDatadir", dataFolder);
            }

            var central = CentralServiceStandIn.Start(new Uri(AdapterPeripheralsWcfClient.ServiceAddress).Port, Path.Combine(dataFolder, "Central"));
            var invites = InviteServiceStandIn.Start(new Uri(ConfigurationManager.AppSettings["INVServiceAddress"]).Port);
            string feedFolder = Directory.CreateDirectory(Path.Combine(dataFolder, "Updates", "assets", "static", "varBin")).FullName;
            var updates = new Syrira.Stubs.UpdateServer.UpdateServer(Path.Combine(dataFolder, "Updates"), new Uri(VersionDetailsDownloaderManager.UpdatesServerAddress).Port);
            try
            {
                // What the installer left with the Central Service: the edition, the trial start and the installed version.
                central.Service.SetMasterConfiguration(new V2_Configuration_Master
                {
                    Meta_SyriraEditionType = (int)SyriraEditionType.Professional,
                    // Stamped as the licence manager stamps a trial start: at the end of its day.
                    License_TrialStartTime = DateTime.Today.AddDays(-int.Parse(args[1])) + TimeSpan.FromDays(0.99999)
                });
                central.Service.SetVersionInformation(new V2_Configuration_Version { Syrira_VersionNumber = installed });

                SyriraPostInstallationManager.Instance.RestoreAndSyncExternalConfigurationIfNeeded();
                Console.WriteLine("post-installation: {0}, installed on {1}", SyriraPostInstallationManager.Instance.LastDetectPostInstallationScenario,
                    AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration().Meta_FirstTimeInstallationDate);

                ConfigManager.Instance.Initialize();
                Console.WriteLine("configuration: edition {0}", ConfigManager.Instance.BrandedEditionString());

                SyriraLicensingManager.Instance.Sync();
                Console.WriteLine("licence: trial {0}, {1} days left, usage approved: {2}", SyriraLicensingManager.Instance.IsInTrialMode(),
                    SyriraLicensingManager.Instance.DaysRemaining(), AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration().License_IsCurrentLicenseApprovesSyriraUsage);

                // The user's ID, which the Central Service gave the new installation. It receives the adapters' daily usage
                // reports (a quarter of the keystrokes predicted, 5 keystrokes a second gained); its stand-in is given them here.
                var user = ConfigManager.Instance.User.UserGuid;
                for (int day = 0; day < minutesPerDay.Count; day++)
                {
                    int predicted = minutesPerDay[day] * 60 * 5;
                    central.Service.ReportStatistics(new PeripheralsStatisticsEntry
                    {
                        AdapterID = 1, Language3Iso = "eng", LastUpdated = DateTime.Today.AddDays(-day).AddHours(12),
                        SyriraedIncrementKeystrokes = predicted, ManuallyIncrementalKeystrokes = 3 * predicted, WordsCreated = predicted / 5,
                        TotalTimeGainedSeconds = minutesPerDay[day] * 60, TotalWorkingSeconds = minutesPerDay[day] * 60 * 4
                    });
                }

                PersonalStatisticsManager.Instance.Start();
                PersonalStatisticsManager.Instance.Shutdown();
                var dashboard = PersonalStatisticsManager.Instance.Dashboard;
                Console.WriteLine("dashboard: {0} s gained, typing efficiency {1}%, {2} words a minute, level {3}", dashboard.TimeGainedInSeconds,
                    dashboard.TypingEfficiency, dashboard.WordsPerMinute, dashboard.SyriraerLevel_LevelValue);

                string email = args[5];
                InviteCenterManager.Instance.SendInvites(email.Split('@')[0], email, args.Skip(6).ToArray(), error => Console.WriteLine("invites: {0}", error));
                foreach (var invite in InviteCenterManager.Instance.ListAllInviteStatus())
                {
                    Console.WriteLine("invite: {0} {1}", invite.Key, invite.Value);
                }

                Console.WriteLine("invites left: {0}, days earned: {1}", InviteCenterManager.Instance.HowManyInvitesLeftToSubmit(), InviteCenterManager.Instance.HowMuchExtraDaysTheUserReceived());

                // The team's statistics file, as the network sync leaves it: this user's days, summed per month.
                var output = new BusinessStatistixOutput_V2 { PersonalUserGuid = user, LastSync = DateTime.Now };
                output.Network.OverallUsers_Count = output.Network.ActiveUsers_Count = 1;
                output.AggregatedMonthlyEntries.MonthlyEntries = minutesPerDay.Select((m, day) => new { Date = DateTime.Today.AddDays(-day), Seconds = m * 60 })
                    .GroupBy(d => new DateTime(d.Date.Year, d.Date.Month, 1)).Select(month => new BusinessStatistixEntry
                    {
                        AdapterID = 1, Language3Iso = "eng", Year = month.Key.Year, Month = month.Key.Month, DistinctWorkingDays = month.Count(),
                        SecondsGained = month.Sum(d => d.Seconds), TotalWorkingSeconds = month.Sum(d => d.Seconds * 4), KeystrokesPredicted = month.Sum(d => d.Seconds * 5),
                        KeystrokesManuallyTyped = month.Sum(d => d.Seconds * 15), WordsCreated = month.Sum(d => d.Seconds)
                    }).ToList();
                string outputFolder = Directory.CreateDirectory(CollaborationDirectoryServices.Instance.Local_Statistix_OutputDirectory()).FullName;
                output.Save(Path.Combine(outputFolder, CollaborationFilenameServices.Instance.StatistixOutput_FilenameWithExtension()));

                NetworkStatisticsManager.Instance.Initialize();
                var metrics = NetworkStatisticsManager.Instance.Query(0, 3, null).Metrics;
                Console.WriteLine("network: {0} s gained, typing efficiency {1}%, {2} s typing a day", metrics.Network_SecondsGained, metrics.Network_TypingEfficiency, metrics.Network_DailyTypingTimeAvg_InSeconds);
                Console.WriteLine("network report:{0}{1}", Environment.NewLine, NetworkStatisticsManager.Instance.Export_NetworkReport(0, 3, null));

                File.WriteAllText(Path.Combine(feedFolder, "updates_professional.0.json"), "{\"Version\":" + args[4] + ",\"UniversalInstallerUrl\":\"" + updates.BaseAddress + "setup.exe\"}");
                VersionDetailsDownloaderManager.Instance.OnDemandCheckForNewVersion();
                Console.WriteLine("version check: installed {0}, update feed {1}, new version available: {2}", ConfigManager.Instance.Version.Syrira_VersionNumber,
                    VersionDetailsDownloaderManager.Instance.NewVersionData().Version, VersionDetailsDownloaderManager.Instance.IsThereNewVersionOfSyriraAvailable());
                return 0;
            }
            finally
            {
                updates.Dispose();
                invites.Stop();
                central.Stop();
            }
        }
    }
}
