/*
 * Sends installer telemetry to a remote service in the background: support requests, failed
 * installations and uninstall feedback. Each public entry point queues work on the thread pool.
 * That work builds a generation 3 or 4 payload through ExperienceMessagesBuilder or
 * G4_UninstallationSmartReader, and ExperienceMessageFormation wraps it in an
 * Experience_MasterEntry. SendMasterEntry then serializes the entry as a one-element JSON list,
 * compresses it, and passes the bytes with the user GUID to ExperienceWcfClient. Installation
 * messages are skipped for the Business edition. Uninstall messages, and every actual send, depend
 * on the numerical-submission permission. Exceptions inside the queued work are caught and
 * dropped.
 */
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Deployment.Wix.Setup2.Controllers.Uninstall;
using Syrira.Deployment.Wix.Setup2.Controllers.Uninstall.G4;
using Syrira.Deployment.Wix.Setup2.Extensions;
using Syrira.Deployment.Wix.Setup2.SmartUninstaller.Core;
using Syrira.Infra.CommonExtensions;
using Syrira.Model.ExperienceDataTypes.Generation3.User;
using Syrira.Model.ExperienceModel.ClientSender;
using Syrira.Model.ExperienceModel.Generation3.Great_Versioned_Composition;
using Microsoft.Win32;
using System;
using System.IO;
using System.Threading;
using Syrira.Infra.CommonUtilities;

namespace Syrira.Deployment.Wix.Setup2.Experience.Communication
{
    public static class ExperienceMessagingServices
    {
        /// <summary>
        /// Returns at once; building and sending happen on a thread-pool thread, so the caller gets
        /// neither a result nor an error.
        /// </summary>
        public static void Async_Submit_InstallationSupport(this String emailAddress)
        {
            if (BootstrapperEditionServices.Instance.Edition() == SyriraEditionType.Business)
            {
                return; //no extra information collection
            }

            // The catch-all in this work item matters because an unhandled exception on a
            // thread-pool thread would end the process.
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    var experienceEntry = Experience_G3_Installation.Create(
                        ExperienceMessagesBuilder.CreateSupportRequestInstallation(emailAddress));

                    var userGuid = experienceEntry.Metadata.UserGuid;

                    SendMasterEntry(experienceEntry.ToExperienceMasterEntry(), userGuid);
                }
                catch (Exception)
                {


                }
            });
        }

        public static void Async_Submit_InstallationError(this String exception)
        {
            if (BootstrapperEditionServices.Instance.Edition() == SyriraEditionType.Business)
            {
                return; //no extra information collection
            }


            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    var experienceEntry = Experience_G3_Installation.Create(
                        ExperienceMessagesBuilder.CreateFailedInstallation(exception));

                    var userGuid = experienceEntry.Metadata.UserGuid;

                    SendMasterEntry(experienceEntry.ToExperienceMasterEntry(), userGuid);
                }
                catch (Exception)
                {

                }
            });
        }


        /// <summary>
        /// A process-wide flag that limits uninstall submissions to one per process.
        /// </summary>
        static bool SentUninstallationData { get; set; } = false;

        internal static void Async_Submit_Uninstallation(this UninstallDetails uninstallDetails)
        {
            if (!BootstrapperEditionServices.Instance.UploadStream_Allow_NumericalBasedSubmission())
                return;

            if (SentUninstallationData)
            {
                return;
            }

            // The flag is set before the work is queued, so a failed send is not retried by a
            // later call.
            SentUninstallationData = true;


            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    // The G4 format is tried first. G3 is sent only when G4 returns false, which
                    // happens when the reader returns null, or when reading or sending throws.
                    if (Send_G4_Uninstallation(uninstallDetails))
                    {
                        return;
                    }

                    Send_G3_Uninstallation(uninstallDetails);
                }
                catch (Exception)
                {

                }
            });
        }

        static bool Send_G3_Uninstallation(UninstallDetails uninstallDetails)
        {
            try
            {
                var experienceEntry = Experience_G3_Uninstallation.Create(
                    ExperienceMessagesBuilder.CreateUninstallation(uninstallDetails));

                var userGuid = experienceEntry.Metadata.UserGuid;

                SendMasterEntry(experienceEntry.ToExperienceMasterEntry(), userGuid);
                return true;
            }
            catch
            {
                return false;
            }
        }


        static bool Send_G4_Uninstallation(UninstallDetails uninstallDetails)
        {
            try
            {
                Experience_G4_Uninstallation experienceEntry =
                    G4_UninstallationSmartReader.Instance.GetUninstallationLogData(uninstallDetails);

                // Null means no G4 log data is available, which sends the caller on to the G3
                // fallback.
                if (experienceEntry==null)
                {
                    return false;
                }

                var userGuid = experienceEntry.Metadata.UserGuid;

                SendMasterEntry(experienceEntry.ToExperienceMasterEntry(), userGuid);
                return true;
            }
            catch
            {
                return false;
            }
        }






        /// <summary>
        /// Wraps the single entry in a list, so the receiver gets a JSON array with one element.
        /// The JSON text is then compressed to bytes before sending.
        /// </summary>
        static void SendMasterEntry(this Experience_MasterEntry masterEntry,Guid userGuid)
        {
            SendExperienceMessage(masterEntry.ToOneItemList().NET_JsonSerialize().
                CompressStringToZipBytes(),userGuid);
        }

        static void SendExperienceMessage(this byte[] bytesToSend,Guid userGuid)
        {
            // This check is repeated here so that every path is gated by the same permission,
            // including the installation messages that only check the edition.
            if (!BootstrapperEditionServices.Instance.UploadStream_Allow_NumericalBasedSubmission())
                return;

            ExperienceWcfClient.Instance.Send(userGuid, bytesToSend);
        }
    }


    static class ExperienceMessageFormation
    {
        /// <summary>
        /// Each of the three overloads builds the same kind of entry from a different source type.
        /// The three timestamps are read separately from local time in round-trip "O" format, the
        /// entry is marked as unsent with zero tries, and the metadata content ID is narrowed to a
        /// byte (10 or 15 for generation 3).
        /// </summary>
        internal static Experience_MasterEntry ToExperienceMasterEntry(this Experience_G3_Installation installation)
        {
            return new Experience_MasterEntry()
            {
                LastUpdated = DateTime.Now.ToString("O"),
                EntryContentCreationTime = DateTime.Now.ToString("O"),
                EntryContentInJson = installation.NET_JsonSerialize(),
                EntryContentType = (byte)installation.Metadata.ExperienceContentTypeID,
                SentDatetime = DateTime.Now.ToString("O"),
                SentSuccessfully = false,
                SubmissionTryCount = 0,
            };
        }
        internal static Experience_MasterEntry ToExperienceMasterEntry(this Experience_G4_Uninstallation uninstallation)
        {
            return new Experience_MasterEntry()
            {
                LastUpdated = DateTime.Now.ToString("O"),
                EntryContentCreationTime = DateTime.Now.ToString("O"),
                EntryContentInJson = uninstallation.NET_JsonSerialize(),
                EntryContentType = (byte)uninstallation.Metadata.ExperienceContentTypeID,
                SentDatetime = DateTime.Now.ToString("O"),
                SentSuccessfully = false,
                SubmissionTryCount = 0,
            };
        }

        internal static Experience_MasterEntry ToExperienceMasterEntry(this Experience_G3_Uninstallation uninstallation)
        {
            return new Experience_MasterEntry()
            {
                LastUpdated = DateTime.Now.ToString("O"),
                EntryContentCreationTime = DateTime.Now.ToString("O"),
                EntryContentInJson = uninstallation.NET_JsonSerialize(),
                EntryContentType = (byte)uninstallation.Metadata.ExperienceContentTypeID,
                SentDatetime = DateTime.Now.ToString("O"),
                SentSuccessfully = false,
                SubmissionTryCount = 0,
            };
        }
    }
}
