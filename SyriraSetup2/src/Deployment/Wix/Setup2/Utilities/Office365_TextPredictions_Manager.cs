/*
 * Turns off inline text prediction for Word and Outlook in the current user's registry at install,
 * and turns it back on at removal. Notify_Installation records a flag through FlagsMarker for each
 * app whose value was not already 0, and Notify_Removal writes 1 only for the apps so flagged, so
 * removal does nothing unless installation marked something first. Each app is handled in its own
 * try block, so a failure for Word does not stop Outlook, and errors are logged rather than
 * thrown.
 */
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Deployment.Wix.Setup2.Controllers.Install;
using Syrira.Deployment.Wix.Setup2.SmartUninstaller.Core;
using Syrira.Infra.PortableLibrary.CoreExtensions;
using System;
using Microsoft.Win32;
using Syrira.Infra.CommonUtilities;

namespace Syrira.Deployment.Wix.Setup2.Utilities
{
    class Office365_TextPredictions_Manager
    {
        /// <summary>
        /// Single shared instance; the constructor is private, so callers go through this field.
        /// </summary>
        internal static volatile Office365_TextPredictions_Manager Instance = new Office365_TextPredictions_Manager();

        /// <summary>
        /// Flag names passed to FlagsMarker; they link what installation recorded to what removal
        /// restores.
        /// </summary>
        internal const string Word365_PredictionFlag = "WORD_365_ITP.Active";
        internal const string Outlook365_PredictionFlag = "OTLK_365_ITP.Active";

        /// <summary>
        /// Both keys are read and written under HKEY_CURRENT_USER, so they affect only the user
        /// running setup.
        /// </summary>
        internal const string Word365_RegistryPath = @"SOFTWARE\Microsoft\Office\16.0\Word\Options";
        internal const string Word365_EnableInlineTextPrediction = "EnableInlineTextPrediction";

        internal const string Outlook365_RegistryPath = @"SOFTWARE\Microsoft\Office\16.0\Common\MailSettings";
        internal const string Outlook365_EnableInlineTextPrediction = "InlineTextPrediction";
        
        private Office365_TextPredictions_Manager()
        {            
        }

        /// <summary>
        /// Will be triggered when Syrira is installed
        /// </summary>
        internal void Notify_Installation()
        {
            try
            {
                // A null result means the value does not exist.
                var flag = SyriraFlexibleRegistryServices.Instance.GetIntegerIfExists(RegistryHive.CurrentUser, Word365_RegistryPath, Word365_EnableInlineTextPrediction);
                // Only an explicit 0 counts as off; a missing value or any other number (for
                // example 1) takes the else branch, which marks the flag and writes 0.
                if (flag.HasValue && flag.Value == 0)
                {
                    BootstrapperAdapterLogger.WixLogInfo($"O365_TP: Word365 TP is OFF");
                }
                else
                {
                    BootstrapperAdapterLogger.WixLogInfo($"O365_TP: Word365 TP is EITHER ON OR DOESN'T EXISTS. Saving State");

                    // The flag is marked before the write, so it stays set even if the write below
                    // throws.
                    FlagsMarker.Mark(Word365_PredictionFlag);

                    SyriraFlexibleRegistryServices.Instance.SetInteger(RegistryHive.CurrentUser, Word365_RegistryPath, Word365_EnableInlineTextPrediction, 0, true);
                }
            }
            catch (Exception Ex1)
            {
                BootstrapperAdapterLogger.WixLogError($"O365_TP|Word: Notify_Installation Error: {Ex1.ToString()}");
            }

            try
            {
                var flag = SyriraFlexibleRegistryServices.Instance.GetIntegerIfExists(RegistryHive.CurrentUser, Outlook365_RegistryPath, Outlook365_EnableInlineTextPrediction);
                if (flag.HasValue && flag.Value == 0)
                {
                    // This return only leaves the method; it is the last step, so nothing is
                    // skipped.
                    BootstrapperAdapterLogger.WixLogInfo($"O365_TP: Outlook365 TP is OFF"); return;
                }

                BootstrapperAdapterLogger.WixLogInfo($"O365_TP: Outlook365 TP is EITHER ON OR DOESN'T EXISTS. Saving State");

                FlagsMarker.Mark(Outlook365_PredictionFlag);

                SyriraFlexibleRegistryServices.Instance.SetInteger(RegistryHive.CurrentUser, Outlook365_RegistryPath, Outlook365_EnableInlineTextPrediction, 0, true);
            }
            catch (Exception Ex1)
            {
                BootstrapperAdapterLogger.WixLogError($"O365_TP|Outlook: Notify_Installation Error: {Ex1.ToString()}");
            }

        }

        /// <summary>
        /// Does not read the current registry values; it depends only on the flags left by
        /// Notify_Installation.
        /// </summary>
        internal void Notify_Removal()
        {
            try
            {
                if (FlagsMarker.IsMarked(Word365_PredictionFlag))
                {
                    BootstrapperAdapterLogger.WixLogInfo($"O365_TP: Word365 TP Restored to its original state");
                    // Writes 1 even when the value did not exist before installation, since a
                    // missing value was flagged the same way as an enabled one.
                    SyriraFlexibleRegistryServices.Instance.SetInteger(RegistryHive.CurrentUser, Word365_RegistryPath, Word365_EnableInlineTextPrediction, 1, true);
                }
            }
            catch (Exception Ex1)
            {
                BootstrapperAdapterLogger.WixLogError($"O365_TP|Word: Notify_Removal Error: {Ex1.ToString()}");
            }

            try
            {
                if (FlagsMarker.IsMarked(Outlook365_PredictionFlag))
                {
                    BootstrapperAdapterLogger.WixLogInfo($"O365_TP: Outlook365 TP Restored to its original state");
                    SyriraFlexibleRegistryServices.Instance.SetInteger(RegistryHive.CurrentUser, Outlook365_RegistryPath, Outlook365_EnableInlineTextPrediction, 1, true);
                }
            }
            catch (Exception Ex1)
            {
                BootstrapperAdapterLogger.WixLogError($"O365_TP|Outlook: Notify_Removal Error: {Ex1.ToString()}");
            }

        }
    }
}
