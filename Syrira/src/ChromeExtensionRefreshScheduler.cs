/*
 * Decides whether the extension-refresh notification is due, using the same gates in the same
 * order as the missing-extension check: the edition is not Trial, there has been no earlier
 * positive result, the launch follows an installation or upgrade, and this notification has never
 * been shown.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications.NotificationSchedulers;
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;
using Syrira.Applications.ControlCenter3.Core.Managers.ChromeExtension;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;

using Syrira.Infra.CommonUtilities;
using Syrira.Applications.ControlCenter3.Core.Managers;

partial class ChromeExtensionRefreshScheduler : AbsNotificationScheduler
{
    internal override NotificationName GetNotificationName()
    {
        return NotificationName.System_ChromeExtensionRequiresRefresh;
    }

    protected override bool Internal_IsNotificationMeetingItsConditions()
    {
        if (ConfigManager.Instance.Edition == SyriraEditionType.Trial)
        {
            return false;
        }

        if (HasAlreadyBeenChecked)
        {
            return false;
        }

        if (!SyriraPostInstallationManager.Instance.IsControlCenterLaunchedAfterInstallationOrUpgrade)
        {
            return false;
        }
        if (Notifications_IO_Manager.Instance.HasEverShownNotification(NotificationName.System_ChromeExtensionRequiresRefresh))
        {
            return false;
        }

        // Reading the status does not clear it. The clear call below runs only when the status is
        // true, and the HasAlreadyBeenChecked flag set alongside it makes later calls stop at the
        // second check.
        bool requiresRefresh = ChromeExtensionManager.Instance.GetRequiresRefreshStatus();
        if (requiresRefresh)
        {
            HasAlreadyBeenChecked = true;
            ChromeExtensionManager.Instance.ClearRequiresRefreshStatus();

        }
        return requiresRefresh;
    }
}
