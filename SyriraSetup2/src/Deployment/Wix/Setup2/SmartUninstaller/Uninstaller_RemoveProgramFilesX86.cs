/*
 * Deletes the two Program Files install folders, retrying each up to five times.
 * InternalUninstallComponent drives the retry loop and reads ErrorWhileTryingToRemoveDirectories
 * after each call to SafeDeleteDirectory, which sets that flag. SafeDeleteDirectory first tries
 * DeleteFolderRecursive and falls back to DeleteEntireDirectory if that throws. When all attempts
 * fail, each file still present is passed to L.
 */
using System;
using Syrira.Infra.PortableLibrary.CoreExtensions;
using System.IO;
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using System.Threading;

namespace Syrira.Deployment.Wix.Setup2.SmartUninstaller
{
    public class Uninstaller_RemoveProgramFilesX86 : SyriraUninstallerComponent
    {
        protected override string ComponentFriendlyName
        {
            get
            {
                return "ProgramFiles";
            }
        }

        protected override void InternalPrepareForRemoval()
        {
        }

        /// <summary>
        /// Both the 32-bit and the native Program Files locations are tried; a missing one is
        /// skipped without counting as an error.
        /// </summary>
        string[] ProgramFilesDirectoriesToDelete = new string[]
        {
            @"C:\Program Files (x86)\Syrira Sources LTD",
            @"C:\Program Files\Syrira Sources LTD"
        };

        /// <summary>
        /// Set by SafeDeleteDirectory when an attempt throws or leaves the folder in place, and
        /// reset before each attempt.
        /// </summary>
        private bool ErrorWhileTryingToRemoveDirectories { get; set; }

        protected override void InternalUninstallComponent()
        {
            // Each folder gets its own retry loop, so a failure on the first folder does not stop
            // attempts on the second.
            foreach (var programFilesDir in ProgramFilesDirectoriesToDelete)
            {
                const int maxRetryCount = 5;
                for(int i = 1; i <= maxRetryCount; i++)
                {
                    // Every attempt, the first included, waits 100 ms first. For example, if
                    // attempts 1 and 2 fail and attempt 3 succeeds, L receives "(1/5)", then
                    // "(2/5)", then "After 3 Attempts".
                    Thread.Sleep(100);
                    ErrorWhileTryingToRemoveDirectories = false; // retry
                    SafeDeleteDirectory(programFilesDir);
                    if(!ErrorWhileTryingToRemoveDirectories)
                    {
                        L($@"Directory {programFilesDir} REMOVED SUCCESSFULLY After {i} Attempts!");
                        break;
                    }
                    else
                    {
                        L($"Directory {programFilesDir} REMOVED FAILED. TRYING AGAIN ({i}/{maxRetryCount})");
                    }
                }

                // Still true only when the fifth attempt also failed, because a successful attempt
                // breaks out with the flag false.
                if(ErrorWhileTryingToRemoveDirectories)
                {
                    L($"FAILED TO REMOVE {programFilesDir} AFTER {maxRetryCount} ATTEMPTS!");
                    try
                    {
                        DirectoryInfo di = new DirectoryInfo(programFilesDir);
                        FileInfo[] allFiles = di.GetFiles("*.*", SearchOption.AllDirectories);
                        L($"DIRECTORY {programFilesDir} HAS {allFiles.SafeCount()} UN-DELETED FILES:");
                        if (allFiles.SafeAny())
                        {
                            foreach(var file in allFiles)
                            {
                                L($"FILE WASN'T DELETED: {file.FullName}");
                            }
                        }
                    }
                    catch(Exception exx)
                    {
                        L($"CANNOT LIST UN-DELETED FILES IN DIRECTORY {programFilesDir}. Exception Details {exx.ToString()}");
                    }
                }
            }
        }

        void SafeDeleteDirectory(string folderName)
        {
            // A missing folder returns without setting the flag, so the caller reports success on
            // that attempt.
            if (!folderName.DirectoryExists())
            {
                L("Directory {0} is EMPTY. Skipping Deletion".SafeFormat(folderName));
                return;
            }

            L("STARTING DIRECTORY REMOVAL FOR '{0}".SafeFormat(folderName));

            try
            {
                DeleteFolderRecursive(new DirectoryInfo(folderName));
                // DeleteFolderRecursive catches its own delete errors, so this existence check is
                // what marks an attempt as failed when the folder survives.
                ErrorWhileTryingToRemoveDirectories |= folderName.DirectoryExists();
            }
            catch
            {
                // Reached when listing, attribute changes or recursion throw. The flag stays set
                // even if the fallback then removes the folder, so this attempt counts as failed
                // and the next attempt finds the folder gone.
                ErrorWhileTryingToRemoveDirectories = true;
                Thread.Sleep(50);
                try
                {
                    folderName.DeleteEntireDirectory();
                }
                catch(Exception ex)
                {
                    ErrorWhileTryingToRemoveDirectories = true;
                    L("General Exception while trying to delete directory '{0}'. Details: {1}".SafeFormat(folderName, ex.ToString()));
                }
            }
        }

        /// <summary>
        /// Works bottom-up: it clears the folder's attributes, recurses into every child folder,
        /// clears read-only on its own files, then deletes the folder with its contents. Errors
        /// from Delete are only logged, but errors from GetDirectories, GetFiles or the attribute
        /// setters propagate to SafeDeleteDirectory.
        /// </summary>
        void DeleteFolderRecursive(DirectoryInfo baseDir)
        {
            baseDir.Attributes = FileAttributes.Normal;
            foreach (var childDir in baseDir.GetDirectories())
            {
                DeleteFolderRecursive(childDir);
            }

            FileInfo[] files = baseDir.GetFiles();
            foreach (var fil in files)
            {
                fil.IsReadOnly = false;
            }

            try
            {
                baseDir.Delete(true);
                L("Deleted Directory '{0}' SUCCESSFULLY (FilesCount={1})".SafeFormat(baseDir.FullName, files.SafeCount()));
            }
            catch (Exception ex)
            {
                L("ERROR removing Directory '{0}' (FileCount={1}). Details: {2}".SafeFormat(baseDir.FullName, files.SafeCount(), ex.ToString()));
            }
        }
    }
}
