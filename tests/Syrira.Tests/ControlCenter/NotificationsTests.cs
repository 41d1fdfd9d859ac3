namespace Syrira.Tests.ControlCenter
{
    using System;
    using System.Collections.Generic;

    using Syrira.Adapter.CentralWcfConnector.Clients;
    using Syrira.Applications.ControlCenter3.Core;
    using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
    using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
    using Syrira.Data.ConfigurationDB;
    using Syrira.Infra.CommonUtilities;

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
    }
}
