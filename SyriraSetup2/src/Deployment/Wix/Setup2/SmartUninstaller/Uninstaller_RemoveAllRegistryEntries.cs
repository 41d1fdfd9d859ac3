/*
 * Removes the product's registry footprint during uninstall: startup Run values, its own SOFTWARE
 * keys, Chrome extension and native-messaging keys, Office add-in and resiliency values,
 * Add/Remove Programs and Windows Installer entries, and service keys. InternalUninstallComponent
 * runs eight private steps in a fixed order and passes each step's name to L before the step runs.
 * Every step goes through the shared SyriraFlexibleRegistryServices instance exposed as R. No
 * state is kept between steps, and the prepare hook does nothing, so each key is either a fixed
 * path or found when its step runs. SyriraChromeExtensions supplies the extension IDs used as key
 * names.
 */
using Syrira.Deployment.Wix.Setup2.Extensions;
using Syrira.Deployment.Wix.Setup2.SmartUninstaller.Core;
using Microsoft.Win32;
using System.Collections.Generic;
using Syrira.Infra.PortableLibrary.CoreExtensions;

namespace Syrira.Deployment.Wix.Setup2.SmartUninstaller
{
    public class Uninstaller_RemoveAllRegistryEntries : SyriraUninstallerComponent
    {
        protected override string ComponentFriendlyName
        {
            get
            {
                return "Registry";
            }
        }

        /// <summary>
        /// Each read returns SyriraFlexibleRegistryServices.Instance and nothing is cached in this
        /// class, so all steps share whatever state that single instance holds.
        /// </summary>
        SyriraFlexibleRegistryServices R
        {
            get
            {
                return SyriraFlexibleRegistryServices.Instance;
            }
        }

        /// <summary>
        /// There are no try blocks here, so an exception that escapes one step skips every step
        /// after it in this method.
        /// </summary>
        protected override void InternalUninstallComponent()
        {
            L("RemoveControlCenterFromStartup");
            RemoveControlCenterFromStartup();

            L("RemoveSyriraSoftwareRegistryKeys");
            RemoveSyriraSoftwareRegistryKeys();

            L("RemoveChromeExtensionEntries");
            RemoveChromeExtensionEntries();

            L("RemoveOfficeAddinEntries");
            RemoveOfficeAddinEntries();

            L("RemoveInstallationFromAddRemovePrograms");
            RemoveInstallationFromAddRemovePrograms();

            L("RemoveOfficeResilienceEntries");
            RemoveOfficeResilienceEntries();

            L("RemoveSyriraDependencies");
            RemoveSyriraDependencies();

            L("RemoveSyriraServiceEntries");
            RemoveSyriraServiceEntries();
        }

        /// <summary>
        /// Left empty because nothing has to be captured before removal: every step either uses
        /// fixed paths or searches the registry at the moment it runs.
        /// </summary>
        protected override void InternalPrepareForRemoval()
        {
        }

        /// <summary>
        /// Deletes two service keys, and only under the ControlSet001 path.
        /// </summary>
        private void RemoveSyriraServiceEntries()
        {
            R.DeleteKeyTree(RegistryHive.LocalMachine, @"SYSTEM\ControlSet001\Services\", "Syrira Service");
            R.DeleteKeyTree(RegistryHive.LocalMachine, @"SYSTEM\ControlSet001\Services\", "SyriraNeural");
        }

        private void RemoveSyriraDependencies()
        {
            // Installer keys are matched by a value. Dependencies and Products pass a value name
            // plus "Syrira". Features passes "Syrira" as the name with null as the second
            // argument.
            R.DeleteSubTreesContainingNameValueEntries(RegistryHive.ClassesRoot, @"Installer\Dependencies\", "DisplayName", "Syrira");
            R.DeleteSubTreesContainingNameValueEntries(RegistryHive.ClassesRoot, @"Installer\Features\", "Syrira", null);
            R.DeleteSubTreesContainingNameValueEntries(RegistryHive.ClassesRoot, @"Installer\Products\", "ProductName", "Syrira");

            R.DeleteSubTreesContainingNameValueEntries(RegistryHive.LocalMachine, @"SOFTWARE\Classes\Installer\Dependencies\", "DisplayName", "Syrira");
            R.DeleteSubTreesContainingNameValueEntries(RegistryHive.LocalMachine, @"SOFTWARE\Classes\Installer\Features\", "Syrira", null);
            R.DeleteSubTreesContainingNameValueEntries(RegistryHive.LocalMachine, @"SOFTWARE\Classes\Installer\Products\", "ProductName", "Syrira");

            // These two calls take no arguments and run only after all six Installer scans above
            // have finished.
            R.SpecialRemoveProductUninstallRegistryKeyFromLocalMachine();
            R.SpecialRemoveComponentFileRegistryFoldersFromLocalMachine();
        }

        /// <summary>
        /// Makes 36 value deletions in HKCU: three versions times three apps times four value
        /// locations. For example, the pair "15.0" and "PowerPoint" produces four calls under
        /// SOFTWARE\Microsoft\Office\15.0\PowerPoint and
        /// SOFTWARE\Policies\Microsoft\Office\15.0\PowerPoint.
        /// </summary>
        private void RemoveOfficeResilienceEntries()
        {
            List<string> allVersions = new List<string> { "14.0", "15.0", "16.0" }; // Office Versions 2010, 2013, 365 consecutively
            List<string> allOfficeAppsConsecutively = new List<string> { "PowerPoint", "Outlook", "Word" };

            foreach (var version in allVersions)
            {
                foreach (var App in allOfficeAppsConsecutively)
                {
                    // For example, version "16.0" with App "Outlook" gives the value
                    // "Syrira.Outlook.Addin" in
                    // SOFTWARE\Microsoft\Office\16.0\Outlook\Resiliency\DoNotDisableAddinList.
                    R.DeleteNameValue(
                        RegistryHive.CurrentUser,
                        @"SOFTWARE\Microsoft\Office\{0}\{1}\Resiliency\DoNotDisableAddinList".SafeFormat(version, App),
                        "Syrira.{0}.Addin".SafeFormat(App));

                    R.DeleteNameValue(
                        RegistryHive.CurrentUser,
                        @"SOFTWARE\Microsoft\Office\{0}\{1}\Resiliency\NotificationReminderAddinData".SafeFormat(version, App),
                        "Syrira.{0}.Addin".SafeFormat(App));

                    // Same key as the previous call, but the value name has a "\dtype" suffix, for
                    // example "Syrira.Word.Addin\dtype".
                    R.DeleteNameValue(
                        RegistryHive.CurrentUser,
                        @"SOFTWARE\Microsoft\Office\{0}\{1}\Resiliency\NotificationReminderAddinData".SafeFormat(version, App),
                        @"Syrira.{0}.Addin\dtype".SafeFormat(App));

                    // Unlike the three calls above, this one targets the Policies branch rather
                    // than SOFTWARE\Microsoft\Office.
                    R.DeleteNameValue(
                        RegistryHive.CurrentUser,
                        @"SOFTWARE\Policies\Microsoft\Office\{0}\{1}\Resiliency\AddinList".SafeFormat(version, App),
                        "Syrira.{0}.Addin".SafeFormat(App));
                }
            }
        }

        /// <summary>
        /// Scans both the native Uninstall key and its WOW6432Node counterpart, so entries in
        /// either the 64-bit or the 32-bit registry view are matched.
        /// </summary>
        private void RemoveInstallationFromAddRemovePrograms()
        {
            R.DeleteSubTreesContainingNameValueEntries(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\", "DisplayName", "Syrira");
            R.DeleteSubTreesContainingNameValueEntries(RegistryHive.LocalMachine, @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\", "DisplayName", "Syrira");
        }

        /// <summary>
        /// Makes 12 key-tree deletions. Each of the three add-in keys is removed under both HKCU
        /// and HKLM, and in each hive under both the Wow6432Node path and the native SOFTWARE path.
        /// </summary>
        private void RemoveOfficeAddinEntries()
        {
            #region Word Addin

            R.DeleteKeyTree(
                RegistryHive.CurrentUser,
                @"SOFTWARE\Wow6432Node\Microsoft\Office\Word\Addins",
                "Syrira.Word.Addin");

            R.DeleteKeyTree(
                RegistryHive.CurrentUser,
                @"SOFTWARE\Wow6432Node\Microsoft\Office\Outlook\Addins",
                "Syrira.Outlook.Addin");

            R.DeleteKeyTree(
                RegistryHive.CurrentUser,
                @"SOFTWARE\Wow6432Node\Microsoft\Office\PowerPoint\Addins",
                "Syrira.PowerPoint.Addin");


            R.DeleteKeyTree(
                RegistryHive.CurrentUser,
                @"SOFTWARE\Microsoft\Office\Word\Addins",
                "Syrira.Word.Addin");

            R.DeleteKeyTree(
                RegistryHive.CurrentUser,
                @"SOFTWARE\Microsoft\Office\Outlook\Addins",
                "Syrira.Outlook.Addin");

            R.DeleteKeyTree(
                RegistryHive.CurrentUser,
                @"SOFTWARE\Microsoft\Office\PowerPoint\Addins",
                "Syrira.PowerPoint.Addin");


            R.DeleteKeyTree(
                RegistryHive.LocalMachine,
                @"SOFTWARE\Wow6432Node\Microsoft\Office\Word\Addins",
                "Syrira.Word.Addin");

            R.DeleteKeyTree(
                RegistryHive.LocalMachine,
                @"SOFTWARE\Wow6432Node\Microsoft\Office\Outlook\Addins",
                "Syrira.Outlook.Addin");

            R.DeleteKeyTree(
                RegistryHive.LocalMachine,
                @"SOFTWARE\Wow6432Node\Microsoft\Office\PowerPoint\Addins",
                "Syrira.PowerPoint.Addin");

            R.DeleteKeyTree(
                RegistryHive.LocalMachine,
                @"SOFTWARE\Microsoft\Office\Word\Addins",
                "Syrira.Word.Addin");

            R.DeleteKeyTree(
                RegistryHive.LocalMachine,
                @"SOFTWARE\Microsoft\Office\Outlook\Addins",
                "Syrira.Outlook.Addin");

            R.DeleteKeyTree(
                RegistryHive.LocalMachine,
                @"SOFTWARE\Microsoft\Office\PowerPoint\Addins",
                "Syrira.PowerPoint.Addin");

            #endregion
        }

        /// <summary>
        /// Removes the "Syrira Control Center" value from the Run key in both HKLM and HKCU, so
        /// both the per-machine and the per-user startup registration are cleared.
        /// </summary>
        private void RemoveControlCenterFromStartup()
        {
            R.DeleteNameValue(
                RegistryHive.LocalMachine,
                @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run\",
                "Syrira Control Center");

            R.DeleteNameValue(
                RegistryHive.CurrentUser,
                @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run\",
                "Syrira Control Center");
        }

        private void RemoveSyriraSoftwareRegistryKeys()
        {
            // HKLM loses "Syrira" under SOFTWARE\Microsoft, under SOFTWARE and under Wow6432Node.
            // HKCU only loses it under SOFTWARE\Microsoft.
            R.DeleteKeyTree(
                RegistryHive.LocalMachine,
                @"SOFTWARE\Microsoft\",
                @"Syrira");

            R.DeleteKeyTree(
                RegistryHive.CurrentUser,
                @"SOFTWARE\Microsoft\",
                @"Syrira");


            R.DeleteKeyTree(
                RegistryHive.LocalMachine,
                @"SOFTWARE\",
                "Syrira");

            R.DeleteKeyTree(
                RegistryHive.LocalMachine,
                @"SOFTWARE\Wow6432Node\",
                "Syrira");
        }

        /// <summary>
        /// Each of the four IDs from AllExtensions is removed under both the Wow6432Node and the
        /// native Chrome Extensions keys, eight calls in all. The native messaging host key is then
        /// removed from the matching two paths.
        /// </summary>
        private void RemoveChromeExtensionEntries()
        {
            foreach(var extension in SyriraChromeExtensions.AllExtensions())
            {
                R.DeleteKeyTree(
                    RegistryHive.LocalMachine,
                    @"SOFTWARE\Wow6432Node\Google\Chrome\Extensions",
                    extension);

                R.DeleteKeyTree(
                    RegistryHive.LocalMachine,
                    @"SOFTWARE\Google\Chrome\Extensions",
                    extension);
            }

            R.DeleteKeyTree(
                RegistryHive.LocalMachine,
                @"SOFTWARE\Wow6432Node\Google\Chrome\NativeMessagingHosts",
                "com.syrirasourcesltd.syrira");

            R.DeleteKeyTree(
                RegistryHive.LocalMachine,
                @"SOFTWARE\Google\Chrome\NativeMessagingHosts",
                "com.syrirasourcesltd.syrira");
        }
    }

    /// <summary>
    /// Holds the Chrome extension IDs that the registry step removes; all four are string constants
    /// passed as key names.
    /// </summary>
    public static class SyriraChromeExtensions
    {
        public const string GENERATION_1X_PRIMARY_CHROME_EXTENSION = "cdhcdjlmidjflfmcchdhcmimpldoojnb";
        public const string GENERATION_1X_BACKUP_CHROME_EXTENSION = "cnjkjngcnjaehgpomckanlnphdlfeiie";

        public const string GENERATION_2X_PRIMARY_CHROME_EXTENSION = "fpdfldeigmanlkpllopdhcobjedfdiic";

        public const string GENERATION_3X_PRIMARY_CHROME_EXTENSION = "dmndpcnahnbclhbgnfcblpnefkjminlb";

        /// <summary>
        /// Builds a new list on every call, so a caller that changes the returned list affects no
        /// other caller. The order is the first generation's primary and backup IDs, then the
        /// primary IDs of the second and third generations.
        /// </summary>
        public static List<string> AllExtensions()
        {
            return new List<string>()
            {
                GENERATION_1X_PRIMARY_CHROME_EXTENSION,
                GENERATION_1X_BACKUP_CHROME_EXTENSION,

                GENERATION_2X_PRIMARY_CHROME_EXTENSION,

                GENERATION_3X_PRIMARY_CHROME_EXTENSION
            };
        }
    }
}
