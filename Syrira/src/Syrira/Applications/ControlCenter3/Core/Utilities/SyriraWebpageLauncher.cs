/*
 * Opens a site page, chosen from the SyriraWebpage enum, as a started process. ResolveUrl maps
 * each enum member to a URL held in the Strings resources, OpenSyriraWebpage adds a tracking tag
 * to some of them and starts the result, and the private constructor leaves callers to go through
 * the static Instance.
 */
using System;
using System.Diagnostics;
using Syrira.Applications.ControlCenter3.Core.Resources;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    public class SyriraWebpageLauncher
    {
        private SyriraWebpageLauncher()
        {
        }

        public void OpenSyriraWebpage(SyriraWebpage webpage)
        {
            var url = ResolveUrl(webpage);
            // Only URLs beginning with Strings.SyriraWebpage_Prefix_WwwSyriradev get
            // Strings.GoogleAnalyticPribenexTag appended; all others are opened exactly as
            // resolved.
            if (url.StartsWith(Strings.SyriraWebpage_Prefix_WwwSyriradev))
            {
                url += Strings.GoogleAnalyticPribenexTag;
            }

            // Starts the URL as a process and leaves it to the system to choose the program that
            // opens it.
            Process.Start(url);
        }

        // ReSharper disable once CognitiveComplexity
        private string ResolveUrl(SyriraWebpage webpage)
        {
            // Each enum member listed maps to exactly one resource string; a member added without
            // a case here will throw when someone tries to open it.
            switch (webpage)
            {
                case SyriraWebpage.Master_MainPage:
                    return Strings.SyriraWebpage_Master_MainPage;
                case SyriraWebpage.Master_SubscriptionPlans:
                    return Strings.SyriraWebpage_Master_SubscriptionPlans;
                case SyriraWebpage.Master_BuyProfessional:
                    return Strings.SyriraWebpage_Master_BuyProfessional;
                case SyriraWebpage.Master_BuySyriraForBusiness:
                    return Strings.SyriraWebpage_Master_BuySyriraForBusiness;
                case SyriraWebpage.Master_SyriraForBusiness:
                    return Strings.SyriraWebpage_Master_SyriraForBusiness;
                case SyriraWebpage.Master_FrequentlyAskedQuestions:
                    return Strings.SyriraWebpage_Master_FrequentlyAskedQuestions;
                case SyriraWebpage.Master_Support:
                  return Strings.SyriraWebpage_Master_SupportPageUri;
                case SyriraWebpage.Master_LifetimePricingPlans:
                    return Strings.SyriraWebpage_Master_LifetimePricingPlans;
                case SyriraWebpage.Blog_PeopleWithDisabilities:
                    return Strings.SyriraWebpage_Blog_PeopleWithDisabilities;
                case SyriraWebpage.Blog_SoundAssistance:
                    return Strings.SyriraWebpage_Blog_SoundAssistance;
                case SyriraWebpage.Blog_SyriraAnywhere:
                  return Strings.SyriraWebpage_Blog_SyriraAnywhere;
                case SyriraWebpage.Blog_WishfulTab:
                    return Strings.SyriraWebpage_Blog_WishfulTab;
                case SyriraWebpage.Blog_KeyboardShortcuts:
                    return Strings.SyriraWebpage_Blog_KeyboardShortcuts;
                case SyriraWebpage.Blog_MigrationGuide:
                    return Strings.SyriraWebpage_Blog_MigrationGuide;
                case SyriraWebpage.Blog_SyriraInvitesFeature:
                    return Strings.SyriraWebpage_Blog_SyriraInvitesFeature;
                case SyriraWebpage.Guides_GmailConflict:
                  return Strings.SyriraWebpage_Guides_GmailConflict;
                case SyriraWebpage.Guides_ScalingMismatch:
                    return Strings.SyriraWebpage_Guides_ScalingMismatch;
                case SyriraWebpage.Ext_SyriraLinkedInPage:
                    return Strings.SyriraWebpage_Ext_LinkedInSyriraPage;
                case SyriraWebpage.Ext_SyriraFacebookPage:
                    return Strings.SyriraWebpage_Ext_SyriraFacebookPage;
                case SyriraWebpage.Ext_SyriraChromeExtensionOnWebstore:
                    // This resource is a format string; SafeFormat fills it with
                    // Strings.QuestionMark before it is returned.
                    return Strings.SyriraWebpage_Ext_SyriraChromeExtensionOnWebstore.SafeFormat(Strings.QuestionMark);
                default:
                    // Thrown for any value without a case, including numbers cast to the enum that
                    // name no member; it propagates out of OpenSyriraWebpage before any process is
                    // started.
                    throw new ArgumentOutOfRangeException("webpage", webpage, null);
            }
        }

        /// <summary>
        /// Created once when the type initializes; as a public volatile field rather than a
        /// read-only property it can be replaced, and other threads see the replacement.
        /// </summary>
        public static volatile SyriraWebpageLauncher Instance = new SyriraWebpageLauncher();
    }
}
