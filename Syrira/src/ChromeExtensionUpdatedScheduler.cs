/*
 * Returns true when the stored configuration version has ChromeExtension_ShouldPromptForRefresh
 * set, outside the Trial edition. It also clears that flag, so the notification fires again only
 * after the flag is set anew.
 */
using System;

using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications.NotificationSchedulers;
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
using Syrira.Applications.ControlCenter3.Core.Managers.ChromeExtension;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Infra.CommonUtilities;
using Syrira.Data.ConfigurationDB;
using Syrira.Applications.ControlCenter3.Core.Managers;

class ChromeExtensionUpdatedScheduler : AbsNotificationScheduler
{
    internal override NotificationName GetNotificationName()
    {
        return NotificationName.System_ChromeExtensionUpdated;
    }

    protected override bool Internal_IsNotificationMeetingItsConditions()
    {
        if (ConfigManager.Instance.Edition == SyriraEditionType.Trial)
        {
            return false;
        }

        V2_Configuration_Version version = ConfigManager.Instance.Version;
        if (version.ChromeExtension_ShouldPromptForRefresh)
        {
            // The flag is cleared and written back before returning true, so the next call returns
            // false. UpdateVersion receives false as its second argument.
            version.ChromeExtension_ShouldPromptForRefresh = false;
            ConfigManager.Instance.UpdateVersion(version, false);

            return true;
        }

        return false;
    }
}
