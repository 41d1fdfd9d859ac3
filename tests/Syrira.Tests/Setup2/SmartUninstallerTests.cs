using System;
using System.IO;
using Microsoft.Win32;
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Deployment.Wix.Setup2.SmartUninstaller;
using Xunit;

namespace Syrira.Tests.Setup2
{
    /// <summary>
    /// These tests change HKLM\SOFTWARE\Syrira, the working folder and the XDG folders, so they
    /// run alone.
    /// </summary>
    [CollectionDefinition("Setup2 machine state", DisableParallelization = true)]
    public class MachineStateCollection
    {
    }

    /// <summary>
    /// The uninstaller on a temp tree: the data dir comes from the registry, the per-user folders
    /// from XDG_CONFIG_HOME / XDG_DATA_HOME, and the Start menu path is relative to the working
    /// folder under Mono. The Program Files paths are fixed drive paths, not made here.
    /// </summary>
    [Collection("Setup2 machine state")]
    public class SmartUninstallerTests : IDisposable
    {
        const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        const string Run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        readonly string Root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        readonly string OldDirectory = Environment.CurrentDirectory;
        readonly bool WasInMockMode = BootstrapperMocker.Instance.IsInMockMode;
        readonly string OldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        readonly string OldLocal = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        readonly string Data;
        readonly string Other = "{" + Guid.NewGuid() + "}";

        public SmartUninstallerTests()
        {
            BootstrapperMocker.Instance.IsInMockMode = true;
            Data = Path.Combine(Root, "custom", "Syrira");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "local"));
            Directory.CreateDirectory(Root);
            Environment.CurrentDirectory = Root;
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Syrira"))
            {
                key.SetValue("SyriraDatadir", Data);
                key.SetValue("SyriraSepPath", Path.Combine(Root, "net"));
                key.SetValue("SyriraUserGuid", "ABC-1");
            }
            Registry.LocalMachine.CreateSubKey(Uninstall + @"\{S}").SetValue("DisplayName", "Syrira");
            Registry.LocalMachine.CreateSubKey(Uninstall + @"\" + Other).SetValue("DisplayName", "Other");
            Registry.CurrentUser.CreateSubKey(Run).SetValue("Syrira Control Center", "cc.exe");
            foreach (var file in new[] { "Programs/Syrira/Syrira.lnk",
                                         "net/Statistix/Feed/abc-1.lke", "local/Syrira/cache.bin", "custom/Syrira/Syrira.Analytics.db",
                                         "custom/Syrira/Logs/Syrira.Configuration.db", "custom/Syrira/other.db", "custom/Syrira/FMSG/m.fm",
                                         "custom/Syrira/note.lkfm" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(At(file)));
                File.WriteAllText(At(file), "x");
            }
            // A fresh manager, so each test prepares against its own tree.
            SmartUninstallerManager.Instance = (SmartUninstallerManager)Activator.CreateInstance(typeof(SmartUninstallerManager), true);
            SmartUninstallerManager.Instance.PrepareUninstaller();
        }

        public void Dispose()
        {
            BootstrapperMocker.Instance.IsInMockMode = WasInMockMode;
            Environment.CurrentDirectory = OldDirectory;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", OldConfig);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", OldLocal);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Syrira", false);
            Registry.LocalMachine.DeleteSubKeyTree(Uninstall + @"\{S}", false);
            Registry.LocalMachine.DeleteSubKeyTree(Uninstall + @"\" + Other, false);
            Registry.CurrentUser.CreateSubKey(Run).DeleteValue("Syrira Control Center", false);
            Directory.Delete(Root, true);
        }

        string At(string relative)
        {
            return Path.Combine(Root, relative);
        }

        [Fact]
        public void FullRemovalKeepsOnlyFileMessages()
        {
            SmartUninstallerManager.Instance.RunFullRemoval();

            Assert.Null(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Syrira"));
            Assert.Null(Registry.LocalMachine.OpenSubKey(Uninstall + @"\{S}"));
            Assert.NotNull(Registry.LocalMachine.OpenSubKey(Uninstall + @"\" + Other));
            Assert.Null(Registry.CurrentUser.OpenSubKey(Run).GetValue("Syrira Control Center"));
            Assert.False(Directory.Exists(At("Programs/Syrira")));
            Assert.False(Directory.Exists(At("local/Syrira")));
            Assert.False(File.Exists(At("net/Statistix/Feed/abc-1.lke")));
            Assert.Equal(new[] { "note.lkfm" }, Array.ConvertAll(Directory.GetFiles(Data), Path.GetFileName));
            Assert.Equal(new[] { "FMSG" }, Array.ConvertAll(Directory.GetDirectories(Data), Path.GetFileName));
            Assert.True(File.Exists(Path.Combine(Data, "FMSG", "m.fm")));
        }

        [Fact]
        public void RecoveryRemovesOnlyReplaceableDatabases()
        {
            SmartUninstallerManager.Instance.RunCleanupForRecovery();

            Assert.False(File.Exists(Path.Combine(Data, "Syrira.Analytics.db")));
            Assert.False(File.Exists(Path.Combine(Data, "Logs", "Syrira.Configuration.db")));
            foreach (var kept in new[] { "custom/Syrira/other.db", "custom/Syrira/FMSG/m.fm", "custom/Syrira/note.lkfm",
                                         "local/Syrira/cache.bin", "Programs/Syrira/Syrira.lnk", "net/Statistix/Feed/abc-1.lke" })
            {
                Assert.True(File.Exists(At(kept)), kept);
            }
        }
    }
}
