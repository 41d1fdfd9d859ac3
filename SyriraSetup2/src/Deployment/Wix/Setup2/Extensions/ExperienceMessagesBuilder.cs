/*
 * Builds the generation 3 payloads that ExperienceMessagingServices sends: an uninstall record
 * from the user's answers and the detected markers, and installation records for a support request
 * or a failed install. Installation records start from CreateInstallation. It gathers OS, Office,
 * browser, security-software and hardware details through SyriraMetadataFinder, fills the licence
 * fields, and attaches the downloader and installer logs saved as file messages. The two failure
 * builders then set the installation mode and attach a serialized Json_FailedInstallationMessages
 * with progress, elapsed time, and either a contact email or exception text.
 */
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Deployment.Wix.Setup2.Controllers.Install;
using Syrira.Deployment.Wix.Setup2.Controllers.Uninstall;
using Syrira.Deployment.Wix.Setup2.FileMessaging;
using Syrira.Deployment.Wix.Setup2.SmartUninstaller;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities.Metadata;
using Syrira.Infra.PortableLibrary;
using Microsoft.Win32;
using System;

namespace Syrira.Deployment.Wix.Setup2.Extensions
{
    public static class ExperienceMessagesBuilder
    {
        /// <summary>
        /// These values are written to Meta_InstallationMode, which CreateInstallation first sets
        /// to 0.
        /// </summary>
        const byte Failed_SupportRequest = 3;
        const byte Failed_Error = 4;

        /// <summary>
        /// Null strings from the details become empty strings. The checked reasons and the detected
        /// markers are stored as JSON list text.
        /// </summary>
        public static G3_Uninstallation CreateUninstallation(this UninstallDetails deatils)
        {
            return new G3_Uninstallation()
            {
                SyriraEdition = (byte)BootstrapperEditionServices.Instance.Edition(),
                License_MachineID = MachineIDGenerator.Instance.EvaluateMachineID(),

                CheckedReasonsToUninstall_JSON_ListOfStrings = JsonIndependentExtensions.NET_JsonSerialize(deatils.CheckedReasons).EmptyStringInCaseOfNull(),
                OtherReason = (deatils.OtherReason).EmptyStringInCaseOfNull(),
                EmailForSupport = (deatils.EmailForSupport).EmptyStringInCaseOfNull(),

                Markers_JSON_ListOfStrings = JsonIndependentExtensions.NET_JsonSerialize(BootstrapperMetadataServices.DetectMarkers()).EmptyStringInCaseOfNull()
            };
        }

        public static G3_Installation CreateSupportRequestInstallation(this string emailAdressToContact)
        {
            // CreateInstallation returns null when gathering throws. In that case the next line
            // throws, and the queued work in ExperienceMessagingServices drops the message.
            var entry = CreateInstallation();

            entry.Meta_InstallationMode = Failed_SupportRequest;

            FillActivationData(entry);


            // The support-request variant carries the user's address and an empty exception;
            // CreateFailedInstallation is its mirror, with an empty address and the exception
            // text.
            var details = new Json_FailedInstallationMessages()
            {
                ContactEmailAddress = emailAdressToContact,

                MaxProgressPercentage = BootstrapperMetadataServices.TryGetProgressValue(),
                SecondsPassedSinceClickingInstall = BootstrapperMetadataServices.TryGetSecondsSinceInstallationStart(),
                Exception = String.Empty
            };

            entry.InstallerFailure_LogData_JSON_Class = JsonIndependentExtensions.NET_JsonSerialize(details);

            return entry;
        }

        public static G3_Installation CreateFailedInstallation(this string exception)
        {
            var entry = CreateInstallation();

            entry.Meta_InstallationMode = Failed_Error;

            FillActivationData(entry);


            var details = new Json_FailedInstallationMessages()
            {
                ContactEmailAddress = String.Empty,

                MaxProgressPercentage = BootstrapperMetadataServices.TryGetProgressValue(),
                SecondsPassedSinceClickingInstall = BootstrapperMetadataServices.TryGetSecondsSinceInstallationStart(),
                Exception = exception
            };

            entry.InstallerFailure_LogData_JSON_Class = JsonIndependentExtensions.NET_JsonSerialize(details);

            return entry;
        }

        /// <summary>
        /// Licence fields are placeholders rather than real activation data: not activated, an
        /// empty licence GUID and ID, and the current local time as the end time.
        /// </summary>
        static void FillActivationData(G3_Installation installation)
        {
            installation.SyriraEdition = (byte)BootstrapperEditionServices.Instance.Edition();

            installation.License_MachineID = MachineIDGenerator.Instance.EvaluateMachineID();

            installation.License_LicenseEndTime = DateTime.Now.ToString("O");
            installation.License_ActivatedLicenseGuid = Guid.Empty;
            installation.License_ActivatedLicenseID = String.Empty;
            installation.License_IsActivatedUser = false;
        }

        static G3_Installation CreateInstallation()
        {
            try
            {
                // This call sits inside the outer try, so if it throws, the whole result is null.
                InstallerLogger.Instance.MarkInstallerEnd();

                var finder = SyriraMetadataFinder.Instance;

                // Fields not measured here are set to empty strings rather than left null.
                // Antivirus and firewall names and input languages are serialized as JSON lists.
                var installation = new G3_Installation()
                {
                    Meta_InstallationSuccessful = false,

                    Apps_WindowsDisplayLanguage3Iso = finder.Apps_WindowsDisplayLanguage3Iso(),
                    Apps_WindowsVersion = finder.Apps_WindowsVersion(),
                    Apps_WindowsBuildNumber = String.Empty,
                    Apps_WindowsBitness = finder.Apps_WindowsBitness(),


                    Apps_OfficeVersion = finder.Apps_OfficeVersion(),
                    Apps_OfficeProductNumber = String.Empty,
                    Apps_OfficeBitness = finder.Apps_OfficeBitness(),
                    Apps_IsWordInstalled = finder.Apps_IsWordInstalled(),
                    Apps_IsPowerPointInstalled = finder.Apps_IsPowerPointInstalled(),
                    Apps_IsOutlookInstalled = finder.Apps_IsOutlookInstalled(),

                    Apps_ChromeVersion = finder.Apps_ChromeVersion(),
                    Apps_DefaultBrowser = finder.Apps_DefaultBrowser(),
                    Apps_Antivirus_JSON_ListOfStrings = finder.Apps_Antivirus().NET_JsonSerialize(),
                    Apps_Firewall_JSON_ListOfStrings = finder.Apps_Firewall().NET_JsonSerialize(),

                    Hardware_DesktopMachineType = (byte)finder.DetectDesktopMachineType(),
                    Hardware_CPU_Model = finder.Hardware_CPU_Model(),
                    Hardware_CPU_NumberOfLogicalProcessors = finder.Hardware_CPU_NumberOfLogicalProcessors(),
                    Hardware_AvailableRamSizeInGB = finder.Hardware_AvailableRamSizeInGB(),
                    Hardware_TotalRamSizeInGB = finder.Hardware_TotalRamSizeInGB(),
                    Hardware_FreeDiskSpaceOnRootDriveInGB = finder.Hardware_FreeDiskSpaceOnRootDriveInGB(),
                    Hardware_TotalDiskSpaceOnRootDriveInGB = finder.Hardware_TotalDiskSpaceOnRootDriveInGB(),
                    Hardware_NumberOfMonitors = finder.Hardware_NumberOfMonitors(),
                    Hardware_PerMonitorDpiScaling = String.Empty,
                    Hardware_PrimaryMonitorResolution = finder.Hardware_PrimaryMonitorResolution(),
                    Hardware_VideoProcessor = finder.Hardware_VideoProcessor(),

                    Meta_InstallationMode = 0,

                    Downloader_LogData_JSON_Class = "",
                    ControlCenter_LogData_JSON_Class = "",
                    Installer_LogData_JSON_Class = "",
                    InstallerFailure_LogData_JSON_Class = "",

                    Categories_JSON_ListOfStrings = "",
                    Languages3Iso_JSON_ListOfStrings = finder.Apps_WindowsInputLanugages3Iso().NET_JsonSerialize()
                };

                // The log fields start as empty strings and are replaced only by the loaded logs
                // below.
                FillActivationData(installation);

                // The inner try keeps log-loading failures from discarding the collected data; any
                // log not yet loaded stays an empty string.
                try
                {
                    // Each log is serialized into its field only when LoadFileMessage returns a
                    // non-null object.
                    SyriraFileMessaging.LoadFileMessage<Json_DownloaderCollectedData>(SyriraComponent.WebDownloader,
                        SyriraMessageTitle.WebDownloaderLog)
                        .IfNotNullDo(log =>
                        {
                            installation.Downloader_LogData_JSON_Class = log.NET_JsonSerialize();
                        });
                    SyriraFileMessaging.LoadFileMessage<Json_InstallerCollectedData>(SyriraComponent.ClientInstaller,
                        SyriraMessageTitle.InstallerLog)
                        .IfNotNullDo(log =>
                        {
                            installation.Installer_LogData_JSON_Class = log.NET_JsonSerialize();
                        });
                }
                catch
                {

                }
                return installation;
            }
            catch
            {

            }
            // Reached only when collection outside the inner try throws, so callers must expect
            // null.
            return null;
        }
    }


}
