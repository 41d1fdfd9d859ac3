/*
 * Data types for generation 3 telemetry. ExperienceMetadata heads each envelope with the protocol
 * version, user GUID, bootstrapper version and a content type ID. G3_Installation and
 * G3_Uninstallation carry the collected payload fields. Experience_G3_Installation pairs metadata
 * from CreateInstallation with an installation payload, and ExperienceMessageFormation serializes
 * that whole envelope to JSON. List-valued payload fields already hold JSON text, so they end up
 * as strings inside the envelope's JSON.
 */
using Syrira.Deployment.Wix.Setup2.Controllers.Install;
using Syrira.Deployment.Wix.Setup2.Controllers.Uninstall;
using Syrira.Infra.CommonExtensions;
using System;

namespace Syrira.Deployment.Wix.Setup2.Extensions
{
    public class ExperienceMetadata
    {
        /// <summary>
        /// This value is written into every envelope's ProtocolVersion.
        /// </summary>
        const int CLOUD_PROTOCOL_VERSION = 3;

        /// <summary>
        /// These content type IDs tell the receiver which payload kind it holds.
        /// ExperienceMessageFormation casts them to byte, so they must stay within 0–255.
        /// </summary>
        const int Gen3_Installation_ContentID = 10;
        const int Gen3_Uninstallation_ContentID = 15;

        /// <summary>
        /// UserGuid is the GUID that ExperienceMessagingServices later passes with the bytes to the
        /// client. UserCreationDate is set to the current local time in "O" format, and
        /// SyriraBuildNumber is always 0.
        /// </summary>
        public static ExperienceMetadata CreateInstallation()
        {
            return new ExperienceMetadata()
            {
                UserGuid = BootstrapperMetadataServices.TryGetPreCreatedGuid(),
                ExperienceContentTypeID = Gen3_Installation_ContentID,

                SyriraVersionNumber = BootstrapperMetadataServices.TryGetBootstrapperVersion(),
                SyriraBuildNumber = 0,
                ProtocolVersion = CLOUD_PROTOCOL_VERSION,
                UserCreationDate = DateTime.Now.ToString("O"),
            };
        }

        /// <summary>
        /// Identical to CreateInstallation except for the content type ID, which is 15.
        /// </summary>
        public static ExperienceMetadata CreateUninstallation()
        {

            return new ExperienceMetadata()
            {
                UserGuid = BootstrapperMetadataServices.TryGetPreCreatedGuid(),
                ExperienceContentTypeID = Gen3_Uninstallation_ContentID,
                SyriraVersionNumber = BootstrapperMetadataServices.TryGetBootstrapperVersion(),
                SyriraBuildNumber = 0,
                ProtocolVersion = CLOUD_PROTOCOL_VERSION,
                UserCreationDate = DateTime.Now.ToString("O"),
            };
        }

        public static ExperienceMetadata PrototypeMetadata { get; set; }

        public int ProtocolVersion { get; set; }
        /// <summary>
        /// ExperienceMessagingServices reads this value and passes it with the compressed bytes to
        /// ExperienceWcfClient.Send.
        /// </summary>
        public Guid UserGuid { get; set; }
        public double SyriraVersionNumber { get; set; }
        public double SyriraBuildNumber { get; set; }
        public string UserCreationDate { get; set; }
        /// <summary>
        /// Set to 10 or 15 by the factory methods above, and narrowed to a byte as
        /// EntryContentType.
        /// </summary>
        public int ExperienceContentTypeID { get; set; }
    }


    class Experience_G3_Installation
    {
        /// <summary>
        /// The metadata is created fresh on each call, so every envelope gets its own timestamp and
        /// a newly read GUID and version.
        /// </summary>
        public static Experience_G3_Installation Create(G3_Installation entry)
        {
            return new Experience_G3_Installation()
            {
                Metadata = ExperienceMetadata.CreateInstallation(),
                Installation = entry
            };
        }

        public ExperienceMetadata Metadata { get; set; }
        public G3_Installation Installation { get; set; }
    }

    public class G3_Installation
    {
        //License
        public byte SyriraEdition { get; set; }
        public string License_MachineID { get; set; }

        public bool License_IsActivatedUser { get; set; }
        public string License_LicenseEndTime { get; set; }
        public Guid License_ActivatedLicenseGuid { get; set; }
        public string License_ActivatedLicenseID { get; set; }


        //Metadata
        public byte Meta_InstallationMode { get; set; }
        /// <summary>
        /// The builders in ExperienceMessagesBuilder always set this to false.
        /// </summary>
        public bool Meta_InstallationSuccessful { get; set; }

        //HardwareData

        public byte Hardware_DesktopMachineType { get; set; }

        public int Hardware_NumberOfMonitors { get; set; }
        public string Hardware_PerMonitorDpiScaling { get; set; }
        public string Hardware_PrimaryMonitorResolution { get; set; }
        public string Hardware_VideoProcessor { get; set; }

        /// <summary>
        /// Disk and RAM sizes are in gigabytes as doubles.
        /// </summary>
        public double Hardware_FreeDiskSpaceOnRootDriveInGB { get; set; }
        public double Hardware_TotalDiskSpaceOnRootDriveInGB { get; set; }

        public double Hardware_TotalRamSizeInGB { get; set; }
        public double Hardware_AvailableRamSizeInGB { get; set; }

        public string Hardware_CPU_Model { get; set; }
        public int Hardware_CPU_NumberOfLogicalProcessors { get; set; }

        //ClientData
        public string Apps_WindowsDisplayLanguage3Iso { get; set; }
        /// <summary>
        /// Holds JSON list text of the Windows input languages. Categories is always set to an
        /// empty string by the builder.
        /// </summary>
        public string Languages3Iso_JSON_ListOfStrings { get; set; }
        public string Categories_JSON_ListOfStrings { get; set; }

        //Apps
        public int Apps_OfficeVersion { get; set; }
        public string Apps_OfficeProductNumber { get; set; }
        public byte Apps_OfficeBitness { get; set; }

        public bool Apps_IsWordInstalled { get; set; }
        public bool Apps_IsPowerPointInstalled { get; set; }
        public bool Apps_IsOutlookInstalled { get; set; }

        public string Apps_WindowsVersion { get; set; }
        public string Apps_WindowsBuildNumber { get; set; }
        public byte Apps_WindowsBitness { get; set; }

        public string Apps_Firewall_JSON_ListOfStrings { get; set; }
        public string Apps_Antivirus_JSON_ListOfStrings { get; set; }

        public int Apps_ChromeVersion { get; set; }
        public string Apps_DefaultBrowser { get; set; }


        //Logs
        public string Downloader_LogData_JSON_Class { get; set; }
        public string Installer_LogData_JSON_Class { get; set; }
        public string ControlCenter_LogData_JSON_Class { get; set; }

        /// <summary>
        /// Holds a serialized Json_FailedInstallationMessages, and is filled only by the
        /// support-request and failed-install builders.
        /// </summary>
        public string InstallerFailure_LogData_JSON_Class { get; set; }
    }


    /// <summary>
    /// Uninstall payload: the edition and machine ID, plus the user's reasons, free-text reason,
    /// support email, and detected markers as JSON list text.
    /// </summary>
    public class G3_Uninstallation
    {
        //License
        public byte SyriraEdition { get; set; }
        public string License_MachineID { get; set; }

        //Uninstall Entry

        public string CheckedReasonsToUninstall_JSON_ListOfStrings { get; set; }
        public string OtherReason { get; set; }

        public string EmailForSupport { get; set; }

        public string Markers_JSON_ListOfStrings { get; set; }
    }
}
