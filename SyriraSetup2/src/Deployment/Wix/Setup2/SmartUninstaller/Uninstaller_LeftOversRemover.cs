/*
 * Uninstall component that deletes leftover user-data folders. Preparation records two paths: the
 * Syrira folder under the machine-wide data path, and the data directory stored in the registry.
 * Removal then deletes each recorded folder, logging any failure and moving on to the next.
 */
using Syrira.Deployment.Wix.Setup2.Extensions;
using Syrira.Infra.CommonExtensions;
using System;
using System.Collections.Generic;

namespace Syrira.Deployment.Wix.Setup2.SmartUninstaller
{
    public class Uninstaller_LeftOversRemover : SyriraUninstallerComponent
    {
        public List<String> LeftOverFolders = new List<string>();

        protected override string ComponentFriendlyName
        {
            get
            {
                return "LeftOvers";
            }
        }

        protected override void InternalUninstallComponent()
        {
            foreach (var folder in LeftOverFolders)
            {
                // Each folder has its own try, so one failed deletion does not stop the others.
                try
                {
                    L($"Deleting LeftOver Folder: {folder}");

                    FileExtentions.DeleteEntireDirectory(folder);
                }
                catch (Exception e)
                {
                    L($"Error Deleting Folder {folder}. Details: {e.ToString()}");
                }
            }
        }

        protected override void InternalPrepareForRemoval()
        {
            // Besides returning the machine-wide data path, this call marks a migration when the
            // registry path differs from the expected database path.
            LeftOverFolders.Add(SyriraInstallationPathResolver.Instance.GetMasterFolderForUserDataWithoutSyriraToken().
                AppendPath("Syrira"));

            // The registry lookup returns null when the value is unset or unreadable. A null entry
            // still reaches the deletion loop, where any error from it is caught and logged.
            LeftOverFolders.Add(SyriraInstallationPathResolver.Instance.GetSyriraDataDirPathFromRegistry());
        }
    }
}
