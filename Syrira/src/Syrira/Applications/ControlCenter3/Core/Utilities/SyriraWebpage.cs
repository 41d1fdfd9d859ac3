namespace Syrira.Applications.ControlCenter3.Core.Utilities;

/// <summary>
/// Represents which webpage are we navigating to.
/// </summary>
public enum SyriraWebpage
{
    /// <summary>
    /// This is main webpage e.g. CC3-123.
    /// </summary>
    Master_MainPage = 0,

    /// <summary>
    /// CC3-430: Links to subscription plans.
    /// </summary>
    Master_SubscriptionPlans = 1,

    /// <summary>
    /// CC3-1249: Link to "Syrira for Business" page.
    /// </summary>
    Master_SyriraForBusiness = 2,

    /// <summary>
    /// Master FAQ page.
    /// </summary>
    Master_FrequentlyAskedQuestions = 3,

    /// <summary>
    /// Support.
    /// </summary>
    Master_Support = 4,

    /// <summary>
    /// Opens webpage for buying Syrira Professional.
    /// </summary>
    Master_BuyProfessional = 5,

    /// <summary>
    /// Opens webpage for buying Syrira for Business.
    /// </summary>
    Master_BuySyriraForBusiness = 6,

    /// <summary>
    /// Master FAQ trial limitations page e.g. CC3-408.
    /// Note: This isn't absolute URI, it's like base page, e.g. /lifetime-plans-pricing/.
    /// </summary>
    Master_LifetimePricingPlans = 7,

    /// <summary>
    /// Blog entry for People with disabilities.
    /// </summary>
    Blog_PeopleWithDisabilities = 8,

    /// <summary>
    /// About Sound assistance.
    /// </summary>
    Blog_SoundAssistance = 9,

    /// <summary>
    /// Blog entry for Syrira Anywhere.
    /// </summary>
    Blog_SyriraAnywhere = 10,

    /// <summary>
    /// Blog entry for Wishful Thinking tab.
    /// </summary>
    Blog_WishfulTab = 11,

    /// <summary>
    /// Blog entry for About Keyboard shortcuts in Syrira.
    /// </summary>
    Blog_KeyboardShortcuts = 12,

    /// <summary>
    /// Blog entry for migrating from one device to another.
    /// </summary>
    Blog_MigrationGuide = 13,

    /// <summary>
    /// Blog entry for Invite Friends feature introduction + more info.
    /// </summary>
    Blog_SyriraInvitesFeature = 14,

    /// <summary>
    /// Guide for conffig with Gmail.
    /// </summary>
    Guides_GmailConflict = 15,

    /// <summary>
    /// Guide for scaling mismatch.
    /// </summary>
    Guides_ScalingMismatch = 16,

    /// <summary>
    /// External page, Syrira official LinkedIn page with updates from our company.
    /// </summary>
    Ext_SyriraLinkedInPage = 17,

    /// <summary>
    /// External page, Syrira official Facebook page with updates from our company.
    /// </summary>
    Ext_SyriraFacebookPage = 18,

    /// <summary>
    /// Syrira extension in Chrome webstore, for telling users to update Chrome extension when e.g. it's not found.
    /// </summary>
    Ext_SyriraChromeExtensionOnWebstore = 19,
}
