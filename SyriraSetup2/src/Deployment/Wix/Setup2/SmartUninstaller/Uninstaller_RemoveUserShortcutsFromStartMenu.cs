/*
 * Deletes the product's folder under the current user's Start Menu Programs folder, for example
 * "<StartMenu>\Programs\Syrira", together with everything inside it. A missing folder is skipped,
 * and a failed delete is only logged, so the delete never throws out of this step.
 */
using System;
using Syrira.Infra.PortableLibrary.CoreExtensions;
using System.IO;
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;

namespace Syrira.Deployment.Wix.Setup2.SmartUninstaller
{
    public class Uninstaller_RemoveUserShortcutsFromStartMenu : SyriraUninstallerComponent
    {
        protected override string ComponentFriendlyName
        {
            get
            {
                return "StartMenuShortcuts";
            }
        }

        protected override void InternalPrepareForRemoval()
        {
        }

        protected override void InternalUninstallComponent()
        {
            // SpecialFolder.StartMenu is the per-user Start Menu, so shortcuts placed in the
            // all-users Start Menu are not reached here.
            string startmenuFolder =
                Environment.GetFolderPath(Environment.SpecialFolder.StartMenu).AppendPath("Programs").AppendPath("Syrira");

            if (!startmenuFolder.DirectoryExists())
            {
                L("Start Menu Folder '{0}' Doesn't Exists... Skipping its Deletion".SafeFormat(startmenuFolder));
                return;
            }

            try
            {
                Directory.Delete(startmenuFolder, true);
                L("Removed Syrira From Start Menu");
            }
            catch (Exception ex)
            {
                L("ERROR Removing Start Menu Folder '{0}'. Details: {1}".SafeFormat(startmenuFolder, ex.ToString()));
            }
        }
    }
}
