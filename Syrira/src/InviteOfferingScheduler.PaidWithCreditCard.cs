using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;

partial class InviteOfferingScheduler
{
    /// <summary>
    /// A paid licence that runs out (an imported licence file, bought as a subscription): neither a trial nor a
    /// perpetual licence.
    /// </summary>
    static bool IsPaidWithCreditCard()
    {
        return !SyriraLicensingManager.Instance.IsInTrialMode() && !SyriraLicensingManager.Instance.IsPerpetualLicense();
    }
}
