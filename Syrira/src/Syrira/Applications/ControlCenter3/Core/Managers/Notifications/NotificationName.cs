namespace Syrira.Applications.ControlCenter3.Core.Managers.Notifications;

/// <summary>
/// The notifications.
/// </summary>
public enum NotificationName
{
    /// <summary>
    /// The achievement_ personal time award.
    /// </summary>
    Achievement_PersonalTimeAward = 0,

    /// <summary>
    /// The achievement_ l 4 b rank promotion.
    /// </summary>
    Achievement_L4BRankPromotion = 1,

    /// <summary>
    /// The system_ scaling mismatch.
    /// </summary>
    System_ScalingMismatch = 2,

    /// <summary>
    /// WPF/CR3-950: The conflict with Gmail.
    /// </summary>
    System_ConflictWithGmail = 3,

    /// <summary>
    /// The system_ chrome extension missing.
    /// </summary>
    System_ChromeExtensionMissing = 4,

    /// <summary>
    /// The system_ chrome extension requires refresh.
    /// </summary>
    System_ChromeExtensionRequiresRefresh = 5,

    /// <summary>
    /// The system_ chrome extension updated.
    /// </summary>
    System_ChromeExtensionUpdated = 6,

    /// <summary>
    /// WPF/CR3-671: The system_ new version available.
    /// </summary>
    System_NewVersionAvailable = 7,

    /// <summary>
    /// WPF/CR3-523: The system_ license warning.
    /// </summary>
    System_LicenseWarning = 8,

    /// <summary>
    /// The system_ restart required.
    /// </summary>
    System_RestartRequired = 9,

    /// <summary>
    /// WPF/CR3-459: The system_ sound assistance.
    /// </summary>
    System_SoundAssistance = 10,

    /// <summary>
    /// WPF/CR3-1122: The features_ new shared categories.
    /// </summary>
    Features_NewSharedCategories = 11,

    /// <summary>
    /// WPF/CR3-1219: The upgrade betwen Basic to Pro edition.
    /// </summary>
    Features_UpgradeFromBasicToPro = 12,

    /// <summary>
    /// WPF/CR3-1207: To offer free Pro keys for invited users (after free usage additional invites user is given).
    /// This notification type should mention "free Pro keys" and additional invite(s).
    /// </summary>
    Features_InviteOffering = 13,

    /// <summary>
    /// WPF/CR3-1207: To inform user that they've received X more Pro keys for being invited.
    /// </summary>
    System_InviteAdditionalDaysEarned = 14,

    /// <summary>
    /// WPF/CR3-1690: To inform new beta users e.g. on opening AppleID and Pinterest tabs that personalization is ongoing.
    /// </summary>
    System_PersonalizingExperience = 15,
}
