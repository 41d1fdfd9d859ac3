/*
 * Licensing answers for a perpetual activation: never expired, never in trial, trial counted as
 * completed, unlimited days, zero progress and an expiration from Add50Years.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing;
using Syrira.Infra.CommonExtensions;
using System;

internal class PerpetualLicenseManager : ILicensingManager
{
    static internal volatile PerpetualLicenseManager Instance = new PerpetualLicenseManager();

    private PerpetualLicenseManager() { }

    /// <summary>
    /// Nothing to resolve, so Sync does no work and there is no license object.
    /// </summary>
    public void Sync() { }

    public bool IsInTrialMode() { return false; }

    public string GetLicensedEntityName() { return String.Empty; }

    public bool HasLicenseExpired() { return false; }

    /// <summary>
    /// Unlike ConfigurableLicenseManager in perpetual mode, the hash is empty rather than derived
    /// from the activated license ID.
    /// </summary>
    public string PositiveLicenseHash() { return String.Empty; }

    public bool IsPerpetualLicense() { return true; }

    public int AllowedNumberOfDevices() { return 1; }

    public int DaysRemaining() { return int.MaxValue; }

    public DateTime ExpirationDate() { return DateTimeExtensions.Add50Years(DateTime.Today); }

    public double LicenseTimeProgressPercentage() { return 0; }

    public bool HasExceededAllowedNumberOfDevices() { return false; }

    public bool HasAlreadyCompletedTrialPeriod() { return true; }
}
