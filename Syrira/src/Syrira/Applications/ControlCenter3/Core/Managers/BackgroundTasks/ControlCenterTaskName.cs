namespace Syrira.Applications.ControlCenter3.Core.Managers.BackgroundTasks;

/// <summary>
/// The control center task.
/// </summary>
public enum ControlCenterTaskName
{
    /// <summary>
    /// The languages external changes.
    /// </summary>
    LanguagesExternalChanges = 0,

    /// <summary>
    /// The save anywhere sessions.
    /// </summary>
    SaveAnywhereSessions = 1,

    /// <summary>
    /// The sync license data_ pro edition.
    /// </summary>
    SyncLicenseData_ProEdition = 2,

    /// <summary>
    /// The protect office add-ins.
    /// </summary>
    ProtectOfficeAddins = 3,

    /// <summary>
    /// WPF/CR3-671: Check for new version for the users who are unable to receive update notifications automatically through e.g. Squirrel.
    /// </summary>
    CheckForNewVersion = 4,

    /// <summary>
    /// WPF/CR3-523: Ensure Trial/Inactive states are handled well.
    /// </summary>
    EnsureLicenseActivation = 5,

    /// <summary>
    /// WPF/CR3-1207: Synchronize invite key status (this is only done for those users who don't receive invite keys through WCF calls).
    /// </summary>
    SyncInviteStatus = 6,

    /// <summary>
    /// WPF/CR3-1198: This is just to ensure GDPR floag is in CC3 during offboarding in case telemetry isn't being uploaded.
    /// </summary>
    EnsurePrivacyFlag = 7,
}
