using System;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Licensing
{
    /// <summary>
    /// The licence questions every licence manager answers; Sync resolves the licence the other members read.
    /// </summary>
    public interface ILicensingManager
    {
        void Sync();

        bool IsInTrialMode();

        string GetLicensedEntityName();

        bool HasLicenseExpired();

        string PositiveLicenseHash();

        bool IsPerpetualLicense();

        int AllowedNumberOfDevices();

        int DaysRemaining();

        DateTime ExpirationDate();

        double LicenseTimeProgressPercentage();

        bool HasExceededAllowedNumberOfDevices();

        bool HasAlreadyCompletedTrialPeriod();
    }
}
