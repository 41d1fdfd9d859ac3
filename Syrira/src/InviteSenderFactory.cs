/*
 * Builds the INV_InviteSender record that every invite service call sends. It combines a sender
 * ID, optional user details from the invite settings, the license, the install date, usage
 * statistics and hardware, Office and Windows details. CreateInviteSender calls BuildTheSenderID
 * before anything else. It returns null when the user GUID is missing, when user details are
 * required but absent, or when any step throws.
 */
using Syrira.Applications.ControlCenter3.Core.INVRef;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter.Utils;
using Syrira.Applications.ControlCenter3.Core.Managers.Logging;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities.Metadata;
using System;

/// <summary>
/// Singleton definition for the class that is responsible of extracting all desired machine/product
/// metadata and finally build the inviteSender.
/// </summary>
internal class InviteSenderFactory
{

    /// <summary>
    /// Created once when the class loads; the private constructor leaves this field as the only way
    /// in.
    /// </summary>
    internal static volatile InviteSenderFactory Instance = new InviteSenderFactory();

    private InviteSenderFactory() { }

    /// <summary>
    /// Creates an invite sender instance based on the current configuration data and logged-in user.
    /// </summary>
    internal INV_InviteSender CreateInviteSender(bool withUserInformation = true)
    {
        try
        {
            var result = new INV_InviteSender();
            // The sender ID is built first, so a missing user GUID returns null before any other
            // settings or hardware are read.
            var senderID = BuildTheSenderID();
            if (senderID == null) return null;
            result.Sender_SenderID = senderID;

            // Without user details, both fields are set to empty strings rather than left null, so
            // the record still carries every field.
            if (withUserInformation)  // sometimes the sender has to be created without user information, e.g., when activating an invite code
            {
                var user = ConfigManager.Instance.Invites;
                // note: in cases where user is empty just don't return it..
                if (user == null || user.UserFullName.IsNullOrEmpty() || user.UserEmailAddress.IsNullOrEmpty()) 
                    return null;
                // Trims and lowercases the address, the same way SendInvites normalizes it before
                // storing it.
                result.Sender_EmailAddress = user.UserEmailAddress.NormalizeEmail();
                result.Sender_FullName = user.UserFullName;
            }
            else
            {
                result.Sender_EmailAddress = string.Empty;
                result.Sender_FullName = string.Empty;
            }

            // EvaluateMachineID is called here and again inside BuildTheSenderID, so the same
            // value appears both on its own and at the end of the sender ID.
            result.Sender_MachineID = MachineIDGenerator.Instance.EvaluateMachineID();
            result.Sender_ActivatedLicenseID = ConfigManager.Instance.Master.License_ActivatedLicenseID.EmptyStringInCaseOfNull();

            var installationDate = ConfigManager.Instance.Master.Meta_FirstTimeInstallationDate;
            // If the stored date is not valid, the record reports 0 days and the current time as
            // the install date. The int cast drops the fraction, so 10.7 days becomes 10.
            if (installationDate.IsAValidDateTime()) 
            {
                result.Sender_DaysSinceFirstInstallation = (int) installationDate.RelativeToNow().TotalDays;
                result.Sender_InstallationDate = installationDate;
            }
            else
            {
                result.Sender_DaysSinceFirstInstallation = 0;
                result.Sender_InstallationDate = DateTime.Now;
            }
            result.Sender_DesktopMachineType = (byte)SyriraMetadataFinder.Instance.DetectDesktopMachineType();
            result.Sender_KeystrokesPredictedSyrira = PersonalStatisticsManager.Instance.Dashboard.KeystrokesPredicted;
            result.Sender_TimeSavedUsingSyriraInSeconds = (int) PersonalStatisticsManager.Instance.Dashboard.TimeGainedInSeconds;
            result.Sender_SyriraEdition = (byte) ConfigManager.Instance.Edition;
            result.Sender_SyriraVersionNumber = ConfigManager.Instance.Version.Syrira_VersionNumber;
            result.Sender_NumberOfMonitors = SyriraMetadataFinder.Instance.Hardware_NumberOfMonitors();
            // Each text field below has null replaced by an empty string and is then passed
            // through SafeFirstXLetters(100).
            result.Sender_OfficeProductNumber = G3_OfficeMetadataUtility.OfficeProductNumber().EmptyStringInCaseOfNull().SafeFirstXLetters(100);
            result.Sender_OfficeVersion = SyriraMetadataFinder.Instance.Apps_OfficeVersion();
            result.Sender_WindowsBuildNumber = Environment.OSVersion.Version.ToString().EmptyStringInCaseOfNull().SafeFirstXLetters(100);
            result.Sender_WindowsVersion = SyriraMetadataFinder.Instance.Apps_WindowsVersion().EmptyStringInCaseOfNull().SafeFirstXLetters(100);
            result.Sender_CPU_Model = SyriraMetadataFinder.Instance.Hardware_CPU_Model().EmptyStringInCaseOfNull().SafeFirstXLetters(100);
            result.Sender_VideoProcessor = SyriraMetadataFinder.Instance.Hardware_VideoProcessor().EmptyStringInCaseOfNull().SafeFirstXLetters(100);
            result.Sender_IsRunningFromVM = SyriraMetadataFinder.Instance.IsRunningFromAVirtualMachine();
            return result;
        }
        catch (Exception e)
        {
            // Every exception is logged, and the caller gets null, the same result as for missing
            // data.
            ControlCenterLoggerExtensions.Error(e.ToString());
            return null;
        }
    }

    private string BuildTheSenderID()
    {
        // Sender ID is the user GUID with hyphens removed, followed directly by the machine ID. No
        // GUID means null.
        var userGuid = ConfigManager.Instance.User.UserGuid;
        if (userGuid.IsGuidNullOrEmpty()) return null;
        var guidPart = userGuid.ToString().Replace("-", "");

        var machineId = MachineIDGenerator.Instance.EvaluateMachineID();
        return guidPart + machineId;
    }

}
