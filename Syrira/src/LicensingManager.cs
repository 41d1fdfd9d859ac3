/*
 * Keeps the license in effect for the process: Sync loads it, passes it to UsageTracker, then
 * writes into the master configuration whether use is approved. Loading prefers a license file in
 * the local collaboration directory, then raw license text stored in the master configuration, and
 * finally creates a trial whose start time is saved the first time it is needed. Most query
 * methods read Current, so Sync must run before them, because Current is null until it does. Every
 * master update here passes broadcastChanges false.
 */
using System;
using Syrira.Corpus.Common.Collaboration;
using Syrira.Infra.CommonUtilities;
using Syrira.Infra.CommonExtensions;
using Syrira.Model.Semantix.IO;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing;
using Syrira.Data.ConfigurationDB;
using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
using Syrira.Applications.ControlCenter3.Core.Managers.Collaboration;

internal class LicensingManager : ILicensingManager
{
  /// <summary>
  /// Shared instance; the private constructor leaves this field as the only way to reach one.
  /// </summary>
  internal static volatile LicensingManager Instance = new LicensingManager();

  private LicensingManager()
  {
  }

  private SyriraLicense Current { get; set; }

  public void Sync()
  {
    // Order matters: Current is set before UsageTracker receives it, and the master flag computed
    // last depends on both Current and the tracker's state.
    Current = RetrieveCurrentLicense();

    UsageTracker.Instance.ApplyLicense(Current);

    Internal_ApplyMasterBooleanIndications();
  }

  private void Internal_ApplyMasterBooleanIndications()
  {
    var master = ConfigManager.Instance.Master;

    // Approval needs both a license that has not expired and a device count within the limit,
    // including the one-device grace allowed in IsWithinAllowedNumberOfActiveDevices.
    master.License_IsCurrentLicenseApprovesSyriraUsage = !HasLicenseExpired()
                                                             && IsWithinAllowedNumberOfActiveDevices();

    ConfigManager.Instance.UpdateMaster(master, broadcastChanges: false);
  }

  private static SyriraLicense RetrieveCurrentLicense()
  {
    var master = ConfigManager.Instance.Master;

    // An on-demand network sync of license information is requested before the local license file
    // is checked.
    NetworkSyncManager.Instance.SyncLicenseInformation(NetworkRequestMode.OnDemand);

    var fullPath = FullPath_LocalLicense();

    // An existing local file takes precedence, and its text is stored as the raw data. If the file
    // is missing or fails to load, the stored raw data is used.
    if (fullPath.IsFileExists())
    {
      var licFromLocalFile = SyriraLicense.Load(fullPath);
      if (licFromLocalFile != null)
      {
        master.License_RawImportedLicenseData = fullPath.ReadAllText();
        ConfigManager.Instance.UpdateMaster(master, broadcastChanges: false);
        return licFromLocalFile;
      }
    }
    if (master.License_RawImportedLicenseData.WithStringContent())
    {
      var licFromRawData = SyriraLicense.LoadRawData(master.License_RawImportedLicenseData);
      if (licFromRawData != null)
        return licFromRawData;
    }

    // Reached only when neither the local file nor the stored raw data yields a license; the trial
    // is for the ControlCenter3 edition.
    var trialStartDate = GetTrialStartDate();
    return SyriraLicense.TrialLicense(SyriraEditionType.ControlCenter3, trialStartDate);
  }

  private static DateTime GetTrialStartDate()
  {
    var master = ConfigManager.Instance.Master;

    if (master.License_TrialStartTime.HasValue)
    {
      return master.License_TrialStartTime.Value;
    }

    // Only on the first call: today plus 0.99999 of a day is about 23:59:59 today, and saving it
    // makes every later call return the same start.
    master.License_TrialStartTime = DateTime.Today + TimeSpan.FromDays(0.99999);
    ConfigManager.Instance.UpdateMaster(master, broadcastChanges: false);

    return master.License_TrialStartTime.Value;
  }

  private static string FullPath_LocalLicense()
  {
    return CollaborationDirectoryServices.Instance.Local_LicenseFullPath();
  }

  public bool IsInTrialMode()
  {
    return Current.IsTrialLicense;
  }

  public string GetLicensedEntityName()
  {
    return Current.Entity.EmptyStringInCaseOfNull();
  }

  public bool HasLicenseExpired()
  {
    // Either condition alone counts as expired: UsageTracker refusing the trial for this license,
    // or the license reporting its own expiry.
    if (false == UsageTracker.Instance.CanUseTrial(Current))
      return true;

    if (Current.HasExpired())
      return true;

    return false;
  }

  public string PositiveLicenseHash()
  {
    // Math.Abs drops the sign of the deterministic hash of the license GUID text before it is
    // turned into a string.
    return Math.Abs(Current.LicenseGuid.ToString().ToDeterministicHash()).ToString();
  }

  public bool IsPerpetualLicense()
  {
    return false;
  }

  public int AllowedNumberOfDevices()
  {
    return Current.MaxDevices;
  }

  public int DaysRemaining()
  {
    // An expired license reports 0 instead of whatever DaysLeftForLicense would return.
    if (HasLicenseExpired())
      return 0;

    return Current.DaysLeftForLicense();
  }

  public DateTime ExpirationDate()
  {
    // When the tracker refuses the trial, its last used date is reported in place of the license's
    // own expiration.
    if (true == UsageTracker.Instance.CanUseTrial(Current))
    {
      return Current.Expiration;
    }
    else
      return UsageTracker.Instance.LastUsedDate;
  }

  public double LicenseTimeProgressPercentage()
  {
    if (HasLicenseExpired())
    {
      return 100;
    }

    // Example: a license issued 100 days before it expires and issued 25 days ago passes 25 and
    // 100 to Percent.
    var totalDays = (Current.Expiration - Current.IssuedOn).TotalDays;
    var passedDays = Current.IssuedOn.RelativeToNow().TotalDays;

    // Negative elapsed days are clamped to 0.
    if (passedDays < 0)
    {
      passedDays = 0;
    }

    return NumericExtensions.Percent(passedDays, totalDays);
  }

  private bool IsWithinAllowedNumberOfActiveDevices()
  {
    int activatedDevices = NetworkStatisticsManager.Instance.ActivatedDevices();

    // No activated devices counts as within limits without reading the license.
    if (activatedDevices == 0)
    {
      return true;
    }

    int allowedNumberOfDevices = AllowedNumberOfDevices();

    if (activatedDevices <= allowedNumberOfDevices)
      return true;

    // Reached only when activated exceeds allowed, so this grants one extra device: with 5
    // allowed, 6 activated passes but 7 fails.
    if (Math.Abs(allowedNumberOfDevices - activatedDevices) <= 1)
    {
      return true;
    }

    return false;
  }

  public bool HasExceededAllowedNumberOfDevices()
  {
    int activatedDevices = NetworkStatisticsManager.Instance.ActivatedDevices();

    int allowedNumberOfDevices = AllowedNumberOfDevices();

    // No grace here: 6 activated against 5 allowed counts as exceeded, although
    // IsWithinAllowedNumberOfActiveDevices accepts it.
    if (activatedDevices > allowedNumberOfDevices)
    {
      return true;
    }

    return false;
  }

  public bool HasAlreadyCompletedTrialPeriod()
  {
    // Only a trial license can report a completed trial; the two checks inside are the same as in
    // HasLicenseExpired.
    if (Current.IsTrialLicense)
    {
      if (false == UsageTracker.Instance.CanUseTrial(Current))
        return true;

      if (Current.HasExpired())
      {
        return true;
      }
    }

    return false;
  }
}
