/*
 * Empties the user data folders but keeps any FMSG subfolder and any top-level ".lkfm" files.
 * InternalPrepareForRemoval stores the candidate folders returned by
 * SyriraInstallationPathResolver. InternalUninstallComponent uses that stored list only to decide
 * whether to go on; it then asks the resolver again and passes each returned folder to
 * RemoveFolderDataRecursively. That method deletes the other top-level subfolders recursively,
 * then the flat files, and finally the folder itself when the conditions allow. Errors are logged
 * and never thrown out of the method.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Deployment.Wix.Setup2.Extensions;
using Syrira.Infra.PortableLibrary.CoreExtensions;

namespace Syrira.Deployment.Wix.Setup2.SmartUninstaller
{
    public class Uninstaller_RemoveUserDataExceptFromFMsgDirectory : SyriraUninstallerComponent
    {
        protected override string ComponentFriendlyName
        {
            get
            {
                return "UserData";
            }
        }

        public List<string> PossibleFoldersForUserData { get; set; }

        protected override void InternalUninstallComponent()
        {
            // If no prepare step found folders, this returns before the resolver is asked again.
            if (PossibleFoldersForUserData.IsNullOrEmpty())
            {
                L("didn't detect PossibleFoldersForUserData... Skipping");
                return;
            }

            // The folders processed are this fresh result, not the list stored during preparation.
            var allPossibleFolders = SyriraInstallationPathResolver.Instance.GetAllPossibleFoldersForUserDataRemoval();
            if (allPossibleFolders.IsNullOrEmpty())
            {
                return;
            }

            foreach (var userFolder in allPossibleFolders)
            {
                RemoveFolderDataRecursively(userFolder);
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
            if (PossibleFoldersForUserData.SafeAny())
            {
                L("Detected Possible Paths for UserData Deletion:");
                PossibleFoldersForUserData.ForEach(L);
            }
        }

        /// <summary>
        /// Only the top level is checked for FMSG, so an FMSG folder nested inside another
        /// subfolder is deleted along with its parent.
        /// </summary>
        private void RemoveFolderDataRecursively(string userFolder)
        {
            try
            {
                if (!userFolder.DirectoryExists())
                {
                    return;
                }

                // Records whether FMSG was seen, so the final step keeps the parent folder.
                bool FMsgDirectoryExistsInPath = false;
                var dirs = Directory.GetDirectories(userFolder, "*.*", SearchOption.TopDirectoryOnly);
                if (dirs.SafeAny())
                {
                    foreach (var dir in dirs)
                    {
                        // Compares only the folder's own name with "FMSG", not its full path.
                        if (new DirectoryInfo(dir).Name.IgnoreCaseEquals("FMSG"))
                        {
                            FMsgDirectoryExistsInPath = true;
                            L("Detected FMsg Directory... Skipping Deletion");
                            continue;
                        }

                        // Listed before deletion so each removed file can be named in the log. A
                        // failure here is caught by the outer try and ends processing of this
                        // whole user folder.
                        var filesBeforeDeletion = Directory.GetFiles(dir, "*.*", SearchOption.AllDirectories);
                        try
                        {
                            Directory.Delete(dir, true);
                        }
                        catch (Exception ex)
                        {
                            L("Error Removing Directory '{0}'. Details: {1}".SafeFormat(dir, ex.ToString()));
                        }

                        // Success is judged by whether the folder is gone, not by whether an
                        // exception was thrown.
                        if (!dir.DirectoryExists())
                        {
                            foreach (var file in filesBeforeDeletion)
                            {
                                L("Deleted '{0}'".SafeFormat(file));
                            }
                        }
                        else
                        {
                            L("Directory '{0}' Wasn't Removed Properly".SafeFormat(dir));
                            var filesLeftAfterDeletion = Directory.GetFiles(dir, "*.*", SearchOption.AllDirectories);
                            foreach (var file in filesLeftAfterDeletion)
                            {
                                L("FILE WAS NOT DELETED: '{0}'".SafeFormat(file));
                            }
                        }
                    }
                }

                // Handles only the files directly inside the user folder; files inside subfolders
                // went with their folder above.
                var fils = Directory.GetFiles(userFolder, "*.*", SearchOption.TopDirectoryOnly);
                if (fils.SafeAny())
                {
                    foreach (var fil in fils)
                    {
                        var fi = new FileInfo(fil);
                        if(!fi.Extension.EndsWith("lkfm")) // i.e this check is for FMsg generation 2.5
                        {
                            try
                            {
                                File.Delete(fil);
                                L("Removed Flat File '{0}'".SafeFormat(fil));
                            }
                            catch(Exception ex)
                            {
                                L("ERROR Removing Flat File '{0}'. Details: {1}".SafeFormat(fil, ex.ToString()));
                            }
                        }
                    }
                }

                // The folder is removed only when no FMSG folder was seen and its path, ignoring
                // trailing backslashes, ends with "Syrira". The delete is not recursive, so any
                // kept ".lkfm" file makes it fail, and that failure is only logged.
                if (!FMsgDirectoryExistsInPath &&
                    userFolder.TrimEnd('\\').EndsWith("Syrira") &&
                    userFolder.DirectoryExists())
                {
                    // For example, "C:\Data\Syrira\" trims to "C:\Data\Syrira" and qualifies,
                    // while "C:\Data\Syrira\Cache" does not.
                    L("Directory '{0}' Doesn't have FMsg directory within it NOR and it ends with 'Syrira' - Therefore it is COMPLETELY REMOVED".SafeFormat(userFolder));
                    try
                    {
                        Directory.Delete(userFolder);
                    }
                    catch(Exception ex)
                    {
                        L("Error Removing Directory '{0}'. Details: {1}".SafeFormat(userFolder, ex.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                L("RemoveFolderDataRecursively - GENERAL EXCEPTION. Details: {0}".SafeFormat(ex.ToString()));
            }
        }
    }
}
