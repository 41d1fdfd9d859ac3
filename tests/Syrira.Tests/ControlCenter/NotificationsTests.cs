namespace Syrira.Tests.ControlCenter
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Syrira.Adapter.CentralWcfConnector.Clients;
    using Syrira.Applications.ControlCenter3.Core;
    using Syrira.Applications.ControlCenter3.Core.Managers.ChromeExtension;
    using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
    using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
    using Syrira.Data.ConfigurationDB;
    using Syrira.Infra.CommonUtilities;
    using Syrira.Infra.PortableLibrary;

    using Xunit;

    public class NotificationsTests : IDisposable
    {
        private readonly CentralServiceFixture mCentral = new CentralServiceFixture();

        public void Dispose()
        {
            mCentral.Dispose();
        }

        private static void Settings(bool enabled)
        {
            AdapterPeripheralsWcfClient.Instance.SetMasterConfiguration(new V2_Configuration_Master
            {
                Meta_SyriraEditionType = (int)SyriraEditionType.Professional,
                Notifications_MainSettings_EnableEssentialSystemNotifications = enabled,
                Notifications_MainSettings_EnableAchievementNotifications = enabled,
                Notifications_MainSettings_EnableTipsAndFeatureNotifications = enabled
            });
            ConfigManager.Instance.Initialize();
        }

        [Fact]
        public void ShouldShowNotification_RefusesDisabledAndTooRecentAllowsDue()
        {
            Settings(false);
            Assert.False(NotificationName.System_ScalingMismatch.ShouldShowNotification());

            Settings(true);
            Assert.True(NotificationName.System_ScalingMismatch.ShouldShowNotification());
            // Not System: held back while the user's latest activity is unknown.
            Assert.False(NotificationName.Features_NewSharedCategories.ShouldShowNotification());

            Notifications_IO_Manager.Instance.MarkNotificationAsShown(NotificationName.System_ScalingMismatch);
            Assert.False(NotificationName.System_ScalingMismatch.ShouldShowNotification());
        }

        [Fact]
        public void SchedulerManager_CycleRaisesDueNotificationOnce()
        {
            Settings(true);
            ConfigManager.Instance.UpdateVersion(new V2_Configuration_Version { ChromeExtension_ShouldPromptForRefresh = true });
            var raised = new List<NotificationName>();
            Action<NotificationName> onDue = raised.Add;
            Notifications_Scheduler_Manager.Instance.NotificationDue += onDue;
            try
            {
                Assert.Contains(NotificationName.System_ChromeExtensionUpdated, Notifications_Scheduler_Manager.Instance.RunNotificationsCycle());
                Assert.DoesNotContain(NotificationName.System_ChromeExtensionUpdated, Notifications_Scheduler_Manager.Instance.RunNotificationsCycle());
            }
            finally
            {
                Notifications_Scheduler_Manager.Instance.NotificationDue -= onDue;
            }

            Assert.Single(raised.FindAll(n => n == NotificationName.System_ChromeExtensionUpdated));
            Assert.False(ConfigManager.Instance.Version.ChromeExtension_ShouldPromptForRefresh);
            Assert.True(Notifications_IO_Manager.Instance.HasEverShownNotification(NotificationName.System_ChromeExtensionUpdated));
        }

        [Fact]
        public void ChromeExtensionManager_PollsWhileAPromptCanStillBeDue()
        {
            var chrome = ChromeExtensionManager.Instance;
            Assert.True(chrome.AreTherePotentialNotificationsToShow()); // extension not seen: "missing" can be due

            FlagsMarker.Mark("H4DA351A0");
            var flag = Path.Combine(SyriraFileMessaging.FileMessagingDirectory(), "H4DA351A0");
            File.SetLastWriteTime(flag, DateTime.Now.AddHours(-2));
            Assert.False(chrome.AreTherePotentialNotificationsToShow()); // installed and quiet

            File.SetLastWriteTime(flag, DateTime.Now);
            Assert.True(chrome.AreTherePotentialNotificationsToShow()); // it asks for a refresh
            Notifications_IO_Manager.Instance.MarkNotificationAsShown(NotificationName.System_ChromeExtensionMissing);
            Notifications_IO_Manager.Instance.MarkNotificationAsShown(NotificationName.System_ChromeExtensionRequiresRefresh);
            Assert.False(chrome.AreTherePotentialNotificationsToShow());
        }
    }
}
