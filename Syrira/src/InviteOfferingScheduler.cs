/*
 * Decides whether to offer the invite feature. The feature must be enabled and at least one invite
 * must be left. It then fires for licensed users who pay by credit card, and for everyone else
 * only while 25 or fewer licence days remain.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications.NotificationSchedulers;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;

partial class InviteOfferingScheduler : AbsNotificationScheduler
{
    internal override NotificationName GetNotificationName()
    {
        return NotificationName.Features_InviteOffering;
    }

    protected override bool Internal_IsNotificationMeetingItsConditions()
    {
        if (!InviteCenterManager.Instance.IsInviteFeatureEnabled())
        {
            return false;
        }
        if (InviteCenterManager.Instance.HowManyInvitesLeftToSubmit() == 0)
        {
            return false;
        }

        if (IsLicensed() && IsPaidWithCreditCard())
        {
            return true;
        }

        // Example: with 30 days remaining this returns false, and with 25 it falls through to
        // true.
        if (SyriraLicensingManager.Instance.DaysRemaining() > 25)
        {
            return false;
        }

        return true;
    }

    static bool IsLicensed()
    {
        return !SyriraLicensingManager.Instance.IsInTrialMode();
    }
}
