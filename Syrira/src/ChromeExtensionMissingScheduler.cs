/*
 * Decides whether the missing-extension notification should be raised. It returns false in the
 * Trial edition, after an earlier positive result, when the launch does not follow an installation
 * or upgrade, or when this notification has already been shown. Otherwise it returns the extension
 * manager's missing status, and a true result also sets HasAlreadyBeenChecked and clears that
 * status.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications.NotificationSchedulers;
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
using Syrira.Applications.ControlCenter3.Core.Managers.ChromeExtension;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;

using Syrira.Infra.CommonUtilities;
using Syrira.Applications.ControlCenter3.Core.Managers;

partial class ChromeExtensionMissingScheduler : AbsNotificationScheduler
{
    internal override NotificationName GetNotificationName()
    {
        return NotificationName.System_ChromeExtensionMissing;
    }

    protected override bool Internal_IsNotificationMeetingItsConditions()
    {
        if (ConfigManager.Instance.Edition == SyriraEditionType.Trial)
        {
            return false;
        }

        // Only a positive result sets this flag, so a negative result leaves the extension to be
        // checked again on the next call.
        if (HasAlreadyBeenChecked)
        {
            return false;
        }

        if (!SyriraPostInstallationManager.Instance.IsControlCenterLaunchedAfterInstallationOrUpgrade)
        {
            return false;
        }

        if (Notifications_IO_Manager.Instance.HasEverShownNotification(NotificationName.System_ChromeExtensionMissing))
        {
            return false;
        }

        bool isMissing = ChromeExtensionManager.Instance.Is_ChromeExtension_Missing();

        if (isMissing)
        {
            HasAlreadyBeenChecked = true;
            ChromeExtensionManager.Instance.ClearMissingStatus();
        }

        return isMissing;
    }
}
