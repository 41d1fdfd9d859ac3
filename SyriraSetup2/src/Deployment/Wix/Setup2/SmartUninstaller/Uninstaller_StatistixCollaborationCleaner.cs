/*
 * Deletes the current user's collaboration feed files from a shared network location. Preparation
 * reads the network path and user GUID from HKLM\SOFTWARE\Syrira and stores them only when both
 * are usable; removal then builds the file list from them and skips all work when either is
 * missing.
 */
using Microsoft.Win32;
using Syrira.Infra.CommonUtilities;
using Syrira.Infra.CommonUtilities.Metadata;
using Syrira.Infra.PortableLibrary.CoreExtensions;
using System.Collections.Generic;
using Syrira.Deployment.Wix.Setup2.SmartUninstaller.Core;

// ReSharper disable once CheckNamespace
namespace Syrira.Deployment.Wix.Setup2.SmartUninstaller
{
    public class Uninstaller_StatistixCollaborationCleaner:SyriraUninstallerComponent
    {
        public string NetworkPath { get; set; }
        public string UserGuid { get; set; }
        protected override string ComponentFriendlyName
        {
            get { return "Collaboration"; }
        }

        protected override void InternalUninstallComponent()
        {
            if (NetworkPath.IsNullOrEmpty() || UserGuid.IsNullOrEmpty())
            {
                L("Didn't detect NetworkPath and UserGuid Properly... skipping");
                return;
            }

            L("Listing files to delete from collaboration directories...");
            var filesToDelete = new List<string>();
            // The GUID is lowercased for the file name, so a GUID stored as "ABC" gives "abc.lke".
            var fileName = "{0}.lke".SafeFormat(UserGuid.ToLower());


            filesToDelete.Add(NetworkPath.AppendPath("Statistix").AppendPath("Feed").AppendPath(fileName));

            try
            {
                // Two Plexus paths, under subfolders f and c, are added for each input language;
                // if listing the languages throws, the catch drops them all and only the Statistix
                // file remains.
                var langs = SyriraMetadataFinder.Instance.Apps_WindowsInputLanugages3Iso();
                foreach (var lang in langs)
                {
                    filesToDelete.Add(NetworkPath.AppendPath("Plexus").AppendPath("Feed").AppendPath(lang).AppendPath("f").AppendPath(fileName));
                    filesToDelete.Add(NetworkPath.AppendPath("Plexus").AppendPath("Feed").AppendPath(lang).AppendPath("c").AppendPath(fileName));
                }
            }
            catch
            {
                // ignored
            }

            filesToDelete.ForEach(L);
            var failedRemovingFilesMap = SafeFileServices.Instance.DeleteFiles(filesToDelete);
            // Files that failed to delete come back in a map whose count is subtracted from the
            // total; for example, 5 listed files with 1 failure log "Deleted 4 / 5".
            L("Deleted {0} / {1} Collaboration Files".SafeFormat(filesToDelete.SafeCount() - failedRemovingFilesMap.SafeCount(), filesToDelete.SafeCount()));
        }

        protected override void InternalPrepareForRemoval()
        {
            var registeredNetworkPath = SyriraFlexibleRegistryServices.Instance.GetString(RegistryHive.LocalMachine, @"SOFTWARE\Syrira", "SyriraSepPath");
            // A value of "default", in any letter case, is treated like a missing path.
            if (registeredNetworkPath.IsNullOrEmpty() || registeredNetworkPath.IgnoreCaseEquals("default"))
            {
                L("'Network' Element was not initialized in registry... aborting cleanup");
                return;
            }
            L("Detected 'Network' Element from Registry. Network = {0}".SafeFormat(registeredNetworkPath));

            var userGuid = SyriraFlexibleRegistryServices.Instance.GetString(RegistryHive.LocalMachine, @"SOFTWARE\Syrira", "SyriraUserGuid");
            if (userGuid.IsNullOrEmpty())
            {
                L("'UserGuid' Element was not initialized in registry... aborting cleanup");
                return;
            }
            L("Detected 'UserGuid' Element from Registry. UserGuid = {0}".SafeFormat(userGuid));


            // Both properties are set together only after both values pass their checks, so an
            // early return leaves them unset and removal skips.
            NetworkPath = registeredNetworkPath;
            UserGuid = userGuid;
        }
    }
}
