/*
 * Decides which license governs the application and answers licensing queries from it. Sync
 * resolves the license, hands it to UsageTracker and writes whether usage is approved back into
 * the Master configuration; the query methods then read the cached CurrentLicense together with
 * UsageTracker. ResolveLicense tries the license text already stored in Master, then the license
 * file on disk, and falls back to a trial whose start date is persisted in Master. Perpetual
 * activation short-circuits this: ResolveLicense returns null and each query checks
 * IsPerpetualLicense before touching CurrentLicense.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing;
using Syrira.Corpus.Common.Collaboration;
using Syrira.Data.ConfigurationDB;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System;

internal class ConfigurableLicenseManager : ILicensingManager
{
    /// <summary>
    /// Single shared instance; the private constructor keeps other code from creating more.
    /// </summary>
    static internal volatile ConfigurableLicenseManager Instance = new ConfigurableLicenseManager();

    private ConfigurableLicenseManager() { }

    /// <summary>
    /// Set only by Sync; stays null in perpetual mode and before the first Sync, so the
    /// non-perpetual query paths below need Sync to have run first.
    /// </summary>
    private SyriraLicense currentLicense;
    private SyriraLicense CurrentLicense
    {
        get { return currentLicense; }
        set { currentLicense = value; }
    }

    //---------------------------------- Sync ----------------------------------

    public void Sync()
    {
        this.CurrentLicense = ResolveLicense(true, true); //Apply Overlap and Extra. Create Trial if necessary.

        // Order matters: the tracker must receive the new license before
        // UpdateLicenseApprovalInMaster, because HasLicenseExpired asks UsageTracker.CanUseTrial
        // about CurrentLicense.
        UsageTracker.Instance.ApplyLicense(this.CurrentLicense);

        UpdateLicenseApprovalInMaster();
    }

    private void UpdateLicenseApprovalInMaster()
    {
        var Master = ConfigManager.Instance.Master;

        // Approval is the negation of HasLicenseExpired, so it is true in perpetual mode.
        Master.License_IsCurrentLicenseApprovesSyriraUsage = !HasLicenseExpired();

        ConfigManager.Instance.UpdateMaster(Master, false);
    }

    //---------------------------------- Licensing ----------------------------------

    /// <summary>
    /// Returns the current License.
    /// </summary>
    /// <param name="considerOverlapForTrial">If true it will take into account the amount of overlap to give to Trial.</param>
    /// <returns>
    /// If Perpetual returns NULL,
    /// otherwise if current license is available (Master) returns the LICENSE,
    /// otherwise if the license is found in a file it returns that,
    /// otherwise if a Trial License has to be created it returns that one.
    /// </returns>
    static internal SyriraLicense ResolveLicense(bool considerOverlapForTrial = true, bool considerExtraForTrial = true)
    {
        var Master = ConfigManager.Instance.Master;

        if (Master.License_IsActivatedInPerpetualMode) return null;

        #region Metaversion3: Import License File

        // First source: license text already copied into Master; it only counts if it parses and
        // matches the stored activation code, otherwise the file on disk is tried.
        if (Master.License_RawImportedLicenseData.WithStringContent())
        {
            var License = SyriraLicense.LoadRawData(Master.License_RawImportedLicenseData);

            if (License != null && License.MatchesActivationCode(Master.License_ActivationCode))
            {
                if (considerOverlapForTrial) Overlap_AddToCurrentLicense(License);
                if (considerExtraForTrial) Extra_AddToCurrentLicense(License);
                return License;
            }
        }

        #endregion Metaversion3:  Import License File

        var LicenseStoredInFile = License_SubjectFilepath();

        if (LicenseStoredInFile.IsFileExists())
        {
            var License = SyriraLicense.Load(LicenseStoredInFile);

            if (License != null && License.MatchesActivationCode(Master.License_ActivationCode))
            {
                // Copying the file text into Master lets the next call take the first branch
                // without reading the file again.
                Master.License_RawImportedLicenseData = LicenseStoredInFile.ReadAllText();
                ConfigManager.Instance.UpdateMaster(Master, false);

                if (considerOverlapForTrial) Overlap_AddToCurrentLicense(License);
                if (considerExtraForTrial) Extra_AddToCurrentLicense(License);
                return License;
            }
        }

        // Fallback trial: overlap is not applied here (Overlap_AddToCurrentLicense skips trials
        // anyway), only invite extra days.
        var TrialStartDateTime = TrialStartDateTimeLoadOrCreate();
        var TrialLicense = SyriraLicense.TrialLicense(SyriraEditionType.TrialLicense, TrialStartDateTime);
        if (considerExtraForTrial) Extra_AddToCurrentLicense(TrialLicense);

        return TrialLicense;
    }

    static private DateTime TrialStartDateTimeLoadOrCreate()
    {
        var Master = ConfigManager.Instance.Master;

        if (Master.License_TrialStartTime != null)
        {
            return Master.License_TrialStartTime.Value;
        }

        // A first-time trial start is placed just under one day after midnight today, i.e. at the
        // very end of the current day, and persisted so later calls reuse the same start.
        var Value = DateTime.Today + TimeSpan.FromDays(0.99999);

        Master.License_TrialStartTime = Value;
        ConfigManager.Instance.UpdateMaster(Master, false);
        return Master.License_TrialStartTime.Value;
    }

    static private void Overlap_AddToCurrentLicense(SyriraLicense License)
    {
        if (License.IsTrialLicense) return;

        var Master = ConfigManager.Instance.Master;
        // Both Master counters add up, e.g. 5 trial days left plus 10 overlap days extends a paid
        // license by 15 days; a sum of zero or less leaves Expiration unchanged.
        int OverlapToAdd = Master.License_DaysLeftForTrial + Master.License_OverlapBetweenTwoPaidLicenses;

        if (OverlapToAdd > 0)
        {
            var Timespan = TimeSpan.FromDays(OverlapToAdd);
            License.Expiration = License.Expiration + Timespan;
        }
    }

    static private void Extra_AddToCurrentLicense(SyriraLicense License)
    {
        // Counts the days of an activated invite code too, unlike the sync manager, which
        // passes false.
        int ExtraToAdd = InviteCenterManager.Instance.HowMuchExtraDaysTheUserReceived(countReceivedInviteCode: true);

        if (ExtraToAdd > 0)
        {
            License.Expiration += TimeSpan.FromDays(ExtraToAdd);
        }
    }

    

    static private string License_SubjectFilepath()
    {
        // Resolves to the ControlCenter folder under the databases directory, with EnsureDirectory
        // applied before the file name is appended.
        return SyriraPathExtensions.Databases_BaseDirectory().AppendPath(@"ControlCenter").EnsureDirectory().AppendPath(@"LicenseFile.xxx");
    }

    public bool IsInTrialMode()
    {
        if (IsPerpetualLicense()) return false;

        return this.CurrentLicense.IsTrialLicense;
    }

    public string GetLicensedEntityName() { return String.Empty; }

    public bool HasLicenseExpired()
    {
        if (IsPerpetualLicense()) return false;

        // Expired when UsageTracker refuses this license or when its own expiration date has
        // passed; either condition is enough.
        if (!UsageTracker.Instance.CanUseTrial(this.CurrentLicense))
        {
            return true;
        }

        if (this.CurrentLicense.HasExpired())
        {
            return true;
        }

        return false;
    }

    public string PositiveLicenseHash()
    {
        if (IsPerpetualLicense())
        {
            // Perpetual installs hash the activated license ID, others the license GUID text;
            // Math.Abs keeps the result non-negative.
            return Math.Abs(ConfigManager.Instance.Master.License_ActivatedLicenseID.ToDeterministicHash()).ToString();
        }

        return Math.Abs(this.CurrentLicense.LicenseGuid.ToString().ToDeterministicHash()).ToString();
    }

    public bool IsPerpetualLicense() { return ConfigManager.Instance.Master.License_IsActivatedInPerpetualMode; }

    public int AllowedNumberOfDevices() { return 1; }

    public int DaysRemaining()
    {
        if (IsPerpetualLicense()) return int.MaxValue;

        // Expired licenses report 0 rather than a negative count.
        if (HasLicenseExpired()) return 0;

        return this.CurrentLicense.DaysLeftForLicense();
    }

    public DateTime ExpirationDate()
    {
        if (IsPerpetualLicense()) return DateTimeExtensions.Add50Years(DateTime.Today);

        // When UsageTracker refuses the license, the last recorded usage date is reported instead
        // of the license's own expiration.
        if (!UsageTracker.Instance.CanUseTrial(this.CurrentLicense))
        {
            DateTime LastValidExpirationDate = UsageTracker.Instance.LastUsedDate;
            return LastValidExpirationDate;
        }

        return this.CurrentLicense.Expiration;
    }

    public double LicenseTimeProgressPercentage() //Percentage in time used for that license, for the size of the progress bar in NotifyIcon.
    {
        if (IsPerpetualLicense()) return 0;

        if (HasLicenseExpired()) return 100;

        // Example: a license issued 10 days ago with a 40-day lifespan gives Percent(10, 40); an
        // issue date in the future yields a negative span, which is clamped to zero.
        var TotalLifespanInDays = (this.CurrentLicense.Expiration - this.CurrentLicense.IssuedOn).TotalDays;
        var SpanSinceBeginningInDays = this.CurrentLicense.IssuedOn.RelativeToNow().TotalDays;
        if (SpanSinceBeginningInDays < 0) SpanSinceBeginningInDays = 0;

        return SpanSinceBeginningInDays.Percent(TotalLifespanInDays);
    }

    public bool HasExceededAllowedNumberOfDevices()
    {
        return false;
    }

    public bool HasAlreadyCompletedTrialPeriod()
    {
        if (IsPerpetualLicense())
        {
            return true;  //if user has given their credential -> we consider that they went through the trial even if the license is valid.
        }

        // Only trials can count as completed here; a resolved paid license returns false.
        if (CurrentLicense.IsTrialLicense)
        {
            if (!UsageTracker.Instance.CanUseTrial(this.CurrentLicense))
            {
                return true; //if license revoked, he has gone through the trial.
            }
            else
            {
                if (this.CurrentLicense.HasExpired())
                {
                    return true; //once the license has expired, he has gone through the trial.
                }
                return false;
            }
        }
        return false;
    }
}
