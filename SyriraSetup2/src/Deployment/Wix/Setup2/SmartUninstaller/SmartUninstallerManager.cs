/*
 * Builds the ordered sets of uninstall components for a full removal and for a recovery cleanup,
 * and drives them in two phases: PrepareUninstaller gathers what each component needs, then
 * RunFullRemoval or RunCleanupForRecovery performs the deletions. Both lists hold the same srv,
 * fromx86 and reg instances, so state gathered during preparation is seen by whichever run method
 * is called. Preparation is expected before a run; the collaboration cleaner, for one, skips its
 * work when preparation left it no network path.
 */
using System.Collections.Generic;
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Deployment.WiX.Setup.Extensions;

// ReSharper disable once CheckNamespace
namespace Syrira.Deployment.Wix.Setup2.SmartUninstaller
{
    public class SmartUninstallerManager
    {
        public static volatile SmartUninstallerManager Instance = new SmartUninstallerManager();

        public List<SyriraUninstallerComponent> Uninstallers_AllCleaners = new List<SyriraUninstallerComponent>();
        public List<SyriraUninstallerComponent> Uninstallers_RecoveryCleaners = new List<SyriraUninstallerComponent>();

        /// <summary>
        /// replace_db goes only into the recovery list, while the collaboration, user data, start
        /// menu and file association cleaners run only on full removal.
        /// </summary>
        private SmartUninstallerManager()
        {
            // Prepare Uninstallers:
            var stx_coll = new Uninstaller_StatistixCollaborationCleaner();
            var srv = new Uninstaller_RemoveSyriraServices();
            var fromx86 = new Uninstaller_RemoveProgramFilesX86 ();
            var userdata = new Uninstaller_RemoveUserDataExceptFromFMsgDirectory();
            var reg = new Uninstaller_RemoveAllRegistryEntries();
            var replace_db = new Uninstaller_RemoveOnlyReplaceableDatabaseFiles();
            var userstartmenu = new Uninstaller_RemoveUserShortcutsFromStartMenu();
            var file_assoc = new Uninstaller_Remove_L4C_FileExtensionAssociation();

            
            Uninstallers_AllCleaners.Add(stx_coll);
            Uninstallers_AllCleaners.Add(srv);
            Uninstallers_AllCleaners.Add(fromx86);
            Uninstallers_AllCleaners.Add(userdata);
            Uninstallers_AllCleaners.Add(reg);

            Uninstallers_AllCleaners.Add(userstartmenu);
            Uninstallers_AllCleaners.Add(file_assoc);

            Uninstallers_RecoveryCleaners.Add(srv);
            Uninstallers_RecoveryCleaners.Add(fromx86);
            Uninstallers_RecoveryCleaners.Add(reg);
            Uninstallers_RecoveryCleaners.Add(replace_db);
        }

        public void PrepareUninstaller()
        {
            BootstrapperAdapterLogger.WixLogInfo($"SmartUninstallerManager|{nameof(PrepareUninstaller)}: STARTED PREPARATION...");
            foreach (var uninstaller in Uninstallers_AllCleaners)
            {
                uninstaller.PrepareForRemoval();
            }
            // The shared instances reach PrepareForRemoval a second time here; the base class
            // makes that call a no-op once their first preparation succeeded.
            foreach (var uninstaller in Uninstallers_RecoveryCleaners)
            {
                uninstaller.PrepareForRemoval();
            }
            BootstrapperAdapterLogger.WixLogInfo($"SmartUninstallerManager|{nameof(PrepareUninstaller)}: COMPLETED PREPARATION!");
        }


        public void RunCleanupForRecovery()
        {
            BootstrapperAdapterLogger.WixLogInfo("SmartUninstallerManager|RunPartialCleanupWhileUpgrading: STARTED CLEANUP...");
            // The control center is asked to shut down before any component runs; components then
            // run in list order and each logs its own failure, so one failing cleaner does not
            // stop the ones after it.
            SyriraExtensions.TryToShutdownControlCenter();
            foreach (var uninstaller in Uninstallers_RecoveryCleaners)
            {
                uninstaller.UninstallComponent();
            }
            BootstrapperAdapterLogger.WixLogInfo("SmartUninstallerManager|RunPartialCleanupWhileUpgrading: COMPLETED CLEANUP!");
        }

        public void RunFullRemoval()
        {
            BootstrapperAdapterLogger.WixLogInfo($"SmartUninstallerManager|{nameof(RunFullRemoval)}: STARTED CLEANUP...");
            SyriraExtensions.TryToShutdownControlCenter();
            foreach (var uninstaller in Uninstallers_AllCleaners)
            {
                uninstaller.UninstallComponent();
            }
            BootstrapperAdapterLogger.WixLogInfo($"SmartUninstallerManager|{nameof(RunFullRemoval)}: COMPLETED CLEANUP!");
        }

        }
}
