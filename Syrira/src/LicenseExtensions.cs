/*
 * Helpers for copying licenses and for the day counts carried from one license to the next, each
 * capped by the static limits MaxOverlapDays and MaxRenewalDays.
 */
using System;
using Syrira.Corpus.Common.Collaboration;
using Syrira.Infra.CommonExtensions;

internal static class LicenseExtensions
{
    static internal int MaxOverlapDays = 90;
    static internal int MaxRenewalDays = 31;

    static internal SyriraLicense CloneLicense(this SyriraLicense license)
    {
        return new SyriraLicense()
        {
            Edition = license.Edition,
            IsTrialLicense = license.IsTrialLicense,
            ActivationCode = license.ActivationCode,
            Entity = license.Entity,
            Expiration = license.Expiration,
            IssuedOn = license.IssuedOn,
            LicenseGuid = license.LicenseGuid,
            MaxDevices = license.MaxDevices,
            UpdatesIncluded = license.UpdatesIncluded
        };
    }

    static internal int GetCappedDaysLeft(this SyriraLicense license, bool isInParentalPlan)
    {
        if (isInParentalPlan) return 0;

        if (license.HasExpired()) return 0;

        var DaysLeftInCurrentLicense = license.DaysLeftForLicense();
        // Example: 45 days left gives 31; a parental plan or an expired license gives 0.
        return Math.Min(MaxRenewalDays, DaysLeftInCurrentLicense);
    }

    static internal int GetOverlapDays(this SyriraLicense oldLicense, SyriraLicense newLicense)
    {
        // Overlap counts only when the new license starts after the old one, ends later, and
        // begins before the old one expires.
        if (newLicense.Expiration <= oldLicense.Expiration) return 0;

        if (oldLicense.IssuedOn >= newLicense.IssuedOn) return 0;

        if (oldLicense.Expiration <= newLicense.IssuedOn) return 0;

        if (oldLicense.Expiration > newLicense.IssuedOn && oldLicense.Expiration < newLicense.Expiration)
        {
            // The day difference is rounded, not floored: 9.6 days becomes 10; more than 90 days
            // returns 0 instead of being capped.
            var FloorOfDaysBetweenLicenses = Math.Round((oldLicense.Expiration - newLicense.IssuedOn).TotalDays);
            if (FloorOfDaysBetweenLicenses > MaxOverlapDays) return 0;

            return Math.Min(MaxOverlapDays, (int)FloorOfDaysBetweenLicenses);
        }

        return 0;
    }
}
