/*
 * Records the calendar days on which an unpaid license was used and decides whether the trial may
 * still run. The record is kept per edition in a JSON file in the file-messaging directory,
 * encrypted with the machine ID as key. ApplyLicense and CanUseTrial both load it lazily through
 * DeserialzieTPTIfNeeded, which caches it in UsageData. ApplyLicense then adds today and writes
 * the file back.
 */
using System;
using System.Linq;
using Syrira.Applications.ControlCenter2.FileMessaging;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Corpus.Common.Collaboration;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Infra.CommonUtilities.Metadata;
using Syrira.Infra.PortableLibrary;

internal class UsageTracker
{
    internal static volatile UsageTracker Instance = new UsageTracker();

    private UsageTracker()
    {
    }

    /// <summary>
    /// Set after the first load attempt, even if that attempt failed, so the file is read once per
    /// instance.
    /// </summary>
    internal bool IsInitialized { get; set; }

    /// <summary>
    /// Returns null when the file is missing or lists no days, so the caller starts a new record.
    /// </summary>
    private static TPTJson JsonDeserialize()
    {
        return SafeCodeRunner.Run<TPTJson>(() =>
        {
            var file = JsonFilePath((byte)ConfigManager.Instance.Edition);
            if (file.IsFileExists() == false)
                return null;
            var output = file.ReadAllText().Decrypt(MachineIDGenerator.Instance.EvaluateMachineID()).JsonDeserialize<TPTJson>();
            if ((output == null) || output.Days.IsNullOrEmpty())
                return null;
            return output;
        });
    }
    private static void JsonSerialize(TPTJson json)
    {
        if (json == null)
            return;
        SafeCodeRunner.Run(() =>
            {
                var file = JsonFilePath((byte)ConfigManager.Instance.Edition);
                json.JsonSerialize().Encrypt(MachineIDGenerator.Instance.EvaluateMachineID()).WriteAllText(file);
            });
    }
    /// <summary>
    /// For example, an edition value of 2 gives TPT_2.json.
    /// </summary>
    private static string JsonFilePath(byte chosenMode)
    {
        return SyriraFileMessaging.FileMessagingDirectory().AppendPath("TPT_{0}.json".SafeFormat(chosenMode));
    }
    internal TPTJson UsageData { get; set; }
    internal DateTime LastUsedDate { get; set; }
    /// <summary>
    /// Null and paid licenses are skipped, so usage days are counted only for trial licenses.
    /// </summary>
    internal void ApplyLicense(SyriraLicense licenseToGenerateTPTInformationAbout)
    {
        if (licenseToGenerateTPTInformationAbout == null || licenseToGenerateTPTInformationAbout.IsPaidLicense())
            return;
        DeserialzieTPTIfNeeded(licenseToGenerateTPTInformationAbout);
        SafeCodeRunner.Run(AddTodayIfNecessary);
    }
    private void DeserialzieTPTIfNeeded(SyriraLicense licenseToGenerateTPT)
    {
        if (IsInitialized)
            return;
        SafeCodeRunner.Run(() =>
        {
            var json = JsonDeserialize();
            if (json == null)
            {
                // With no usable record, a new one is built from the edition and the license's
                // issue and expiration dates and saved right away.
                UsageData = TPTJson.FirstTimeData((byte)ConfigManager.Instance.Edition, licenseToGenerateTPT.IssuedOn, licenseToGenerateTPT.Expiration);
                LastUsedDate = DateTime.Today;
                JsonSerialize(UsageData);
            }
            else
            {
                UsageData = json;
                LastUsedDate = UsageData.Days.Max(x => x.Date);
            }
        });
        IsInitialized = true;
    }
    /// <summary>
    /// Returns true for null or paid licenses, or when extra days were granted. Otherwise it allows
    /// up to 30 distinct days and refuses at 35 or more. From 31 to 34 days it refuses only if the
    /// latest recorded day is more than two days after today. For example, with 32 days recorded
    /// and the latest one on today+3, the check today+2 &lt; today+3 refuses the trial.
    /// </summary>
    internal bool CanUseTrial(SyriraLicense license)
    {
        if (license == null || license.IsPaidLicense() || (Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter.InviteCenterManager.Instance.HowMuchExtraDaysTheUserReceived(true) > 0))
            return true;
        return SafeCodeRunner.Run(() =>
        {
            var todayDate = DateTime.Today;
            DeserialzieTPTIfNeeded(license);
            if (UsageData == null)
                return true;
            if (UsageData.Days.IsNullOrEmpty())
                return true;
            /* current date is between license start and end */
            if (todayDate + TimeSpan.FromDays(1) < UsageData.Start)
                return false;
            // Each end gets one day of slack. With End on the 20th, use is still allowed on the
            // 21st and refused from the 22nd.
            if (todayDate - TimeSpan.FromDays(1) > UsageData.End)
                return false;
            var usedDaysCount = UsageData.Days.Distinct().SafeCount();
            if (usedDaysCount <= 30)
                return true;
            if (usedDaysCount >= 35)
                return false;
            var latestUsageDate = UsageData.Days.Max();
            // A recorded day this far in the future means the system date now reads earlier than a
            // day that was already used.
            if (todayDate + TimeSpan.FromDays(2) < latestUsageDate)
                return false;
            return true;
        });
    }
    /// <summary>
    /// Records today as a usage day if it is not recorded yet.
    /// </summary>
    private void AddTodayIfNecessary()
    {
        var current = DateTime.Today;
        if (UsageData.Days.Contains(current) == false)
        {
            UsageData.Days.Add(current);
            // Distinct removes any duplicates already in the stored list before it is saved.
            UsageData.Days = UsageData.Days.Distinct().SafeToList();
            LastUsedDate = current;
            JsonSerialize(UsageData);
        }
    }
}
