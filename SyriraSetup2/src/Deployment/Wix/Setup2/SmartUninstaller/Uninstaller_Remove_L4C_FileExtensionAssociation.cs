/*
 * Removes the ".l4c" file association during uninstall, but only for the Free and Professional
 * editions and only when the association looks like this product's. InternalUninstallComponent
 * checks the edition. RemoveAssociationWithSyriraLicenseFile then opens the association and
 * deletes it when IsAssociatedWithSyriraLicenseFile returns true.
 */
using System;
using System.Linq;
using Syrira.Infra.PortableLibrary.CoreExtensions;
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Infra.CommonUtilities;

namespace Syrira.Deployment.Wix.Setup2.SmartUninstaller
{
    public class Uninstaller_Remove_L4C_FileExtensionAssociation : SyriraUninstallerComponent
    {
        /// <summary>
        /// Matched with string.Contains, which is case-sensitive, so a lower-case "syrira" in the
        /// ID or Description does not count.
        /// </summary>
        const string Syrira_Token = "Syrira";

        protected override string ComponentFriendlyName
        {
            get
            {
                return "L4C_ExtensionRemover";
            }
        }

        protected override void InternalPrepareForRemoval()
        {
            
        }

        protected override void InternalUninstallComponent()
        {
            var edition = BootstrapperEditionServices.Instance.Edition();
            // Any other edition leaves the association untouched.
            if (edition == SyriraEditionType.Free ||
                edition == SyriraEditionType.Professional)
            {
                RemoveAssociationWithSyriraLicenseFile();
            }
        }

        /// <summary>
        /// Every exception, whether from construction, the check or Delete, is swallowed, so a
        /// failure here never stops the uninstall and leaves no log entry.
        /// </summary>
        internal void RemoveAssociationWithSyriraLicenseFile()
        {
            try
            {
                var associationServices = new Central.Controller.Core.Services.FileAssociation.SyriraFileAssociationServices(".l4c");
                if (IsAssociatedWithSyriraLicenseFile(associationServices))
                {
                    associationServices.Delete();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// True only when the association exists, ID and Description are both non-empty, and either
        /// one contains "Syrira" (case-sensitive). An association owned by another program is left
        /// alone.
        /// </summary>
        internal bool IsAssociatedWithSyriraLicenseFile(Central.Controller.Core.Services.FileAssociation.SyriraFileAssociationServices asc)
        {
            if (!asc.Exists)
            {
                return false;
            }

            if (asc.ID.IsNullOrEmpty() || asc.Description.IsNullOrEmpty())
            {
                return false;
            }

            if (asc.ID.Contains(Syrira_Token) || asc.Description.Contains(Syrira_Token))
            {
                return true;
            }

            return false;
        }
    }
}
