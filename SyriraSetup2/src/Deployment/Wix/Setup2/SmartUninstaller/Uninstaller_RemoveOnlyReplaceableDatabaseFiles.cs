/*
 * Deletes two named database files from the user data folders and leaves every other file in
 * place. InternalPrepareForRemoval must run first: it asks SyriraInstallationPathResolver for the
 * candidate folders and stores them in PossibleFoldersForUserData. InternalUninstallComponent
 * later walks that stored list and searches each folder recursively for "*.db" files. Any file
 * whose name matches an entry of DBFilesToRemove is deleted. Failures are logged per file and per
 * folder, so one error does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Deployment.Wix.Setup2.Extensions;
using Syrira.Infra.PortableLibrary.CoreExtensions;

namespace Syrira.Deployment.Wix.Setup2.SmartUninstaller
{
    public class Uninstaller_RemoveOnlyReplaceableDatabaseFiles : SyriraUninstallerComponent
    {
        protected override string ComponentFriendlyName
        {
            get
            {
                return "UserData (Replaceable DBs Only)";
            }
        }

        /// <summary>
        /// Matched against the file name alone, so a copy in any subfolder of a candidate folder is
        /// deleted too.
        /// </summary>
        internal string[] DBFilesToRemove = new string[] { "Syrira.Analytics.db", "Syrira.Configuration.db" };
        
        public List<string> PossibleFoldersForUserData { get; set; }

        protected override void InternalUninstallComponent()
        {
            // Null when the prepare step was not run or found no folders, because the prepare step
            // then returns without setting the property.
            if (PossibleFoldersForUserData.IsNullOrEmpty())
            {
                L("didn't detect PossibleFoldersForUserData... Skipping");
                return;
            }

            // The folders found while preparing are used: by now the registry cleaner may have
            // removed the data dir value.
            foreach (var userFolder in PossibleFoldersForUserData)
            {
                try
                {
                    if (!userFolder.DirectoryExists())
                    {
                        continue;
                    }

                    DirectoryInfo di = new DirectoryInfo(userFolder);
                    // A folder that cannot be listed throws here; the outer catch reports it and
                    // the loop moves on to the next folder.
                    FileInfo[] allFilesToSearchIn = di.GetFiles("*.db", SearchOption.AllDirectories);
                    if (allFilesToSearchIn.IsNullOrEmpty())
                    {
                        continue;
                    }

                    foreach (var fileInfo in allFilesToSearchIn)
                    {
                        foreach (var dbFileNameToRemove in DBFilesToRemove)
                        {
                            if (fileInfo.Name.IgnoreCaseEquals(dbFileNameToRemove))
                            {
                                try
                                {
                                    fileInfo.Delete();
                                    // The log call comes after Delete, so it appears only for
                                    // files that were actually removed.
                                    L("Deleting Replaceable DB File: {0}".SafeFormat(fileInfo.FullName));
                                }
                                catch (Exception exx)
                                {
                                    BootstrapperAdapterLogger.WixLogError("Error Deleting File: {0}. Exception Details: {1}".SafeFormat(fileInfo.FullName, exx.ToString()));
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    BootstrapperAdapterLogger.WixLogError("General Error! Exception Details = {0}".SafeFormat(ex.ToString()));
                }
            }
        }

        protected override void InternalPrepareForRemoval()
        {
            var allPossibleFolders = SyriraInstallationPathResolver.Instance.GetAllPossibleFoldersForUserDataRemoval();
            if (allPossibleFolders.IsNullOrEmpty())
            {
                return;
            }

            this.PossibleFoldersForUserData = allPossibleFolders;
            
            // Always true at this point, because an empty or null result already returned above.
            if (PossibleFoldersForUserData.SafeAny())
            {
                PossibleFoldersForUserData.ForEach(L);
            }
        }
    }
}
