namespace Syrira.Tests.CorpusCommon
{
    using System;
    using System.IO;
    using Syrira.Corpus.Common.Collaboration;
    using Syrira.Corpus.Common.LKCompression;
    using Syrira.Infra.CommonUtilities;
    using Xunit;

    public class ZipAndSecretsTests
    {
        [Fact]
        public void UserBackup_ValidatesAndRestoresEveryFile()
        {
            using (var t = new TempDir())
            {
                var src = t.Dir("src");
                File.WriteAllText(Path.Combine(src, ExtrmConstants.UserBackupPrefix + ".eng.db"), "english");
                File.WriteAllText(Path.Combine(src, ExtrmConstants.UserBackupPrefix + ".fra.db"), "français");
                File.WriteAllText(Path.Combine(src, "settings.txt"), "x=1");
                var backup = t.File("backup.lkb");
                string error = null;

                Assert.True(src.GenerateBackupDataFileFromDirectory(backup));
                Assert.True(backup.IsUserBackupFileValid(e => error = e));
                Assert.True(backup.ExtractUserBackupFile(t.Dir("out"), e => error = e));

                Assert.Null(error);
                foreach (var file in Directory.GetFiles(src))
                    Assert.Equal(File.ReadAllText(file), File.ReadAllText(Path.Combine(t.Root, "out", Path.GetFileName(file))));
            }
        }

        [Fact]
        public void UserBackup_WithoutUserFilesIsInvalid()
        {
            using (var t = new TempDir())
            {
                var src = t.Dir("src");
                File.WriteAllText(Path.Combine(src, "settings.txt"), "x=1");
                string error = null;

                Assert.True(src.GenerateBackupDataFileFromDirectory(t.File("b.lkb")));

                Assert.False(t.File("b.lkb").IsUserBackupFileValid(e => error = e));
                Assert.Equal("No valid files to restore", error);
            }
        }

        [Fact]
        public void PlainZip_RoundTripsFoldersAndFiles()
        {
            using (var t = new TempDir())
            {
                var src = t.Dir("src");
                File.WriteAllText(Path.Combine(src, "a.txt"), "a");
                Directory.CreateDirectory(Path.Combine(src, "sub", "empty"));
                File.WriteAllText(Path.Combine(src, "sub", "b.txt"), "b");

                var outDir = src.CompressDirectoryToZipFile(t.File("p.zip")).ExtractZipFileToDirectory(t.Dir("out"));

                Assert.Equal("a", File.ReadAllText(Path.Combine(outDir, "a.txt")));
                Assert.Equal("b", File.ReadAllText(Path.Combine(outDir, "sub", "b.txt")));
                Assert.True(Directory.Exists(Path.Combine(outDir, "sub", "empty")));
            }
        }

        [Fact]
        public void ActivationSecrets_RoundTripWithTheirSeed()
        {
            using (var t = new TempDir())
            {
                var seed = Guid.NewGuid().ToString().ToUpper();
                string noise = t.File("noise.lk"), keys = t.File("keys.lk"), passed = t.File("passed.lk");

                Assert.True(noise.SaveNoxie(seed, "n-1", "m-2"));
                Assert.True(keys.SaveFileNPPwds(seed, "pk-3"));
                Assert.True("pass-4".SavePassed(passed));

                Assert.Equal("n-1", noise.ReadNoise(seed.ToLower()));
                Assert.Equal("m-2", noise.ReadMachineNoise(seed));
                Assert.Equal("pk-3", keys.ReadPKFS(seed));
                Assert.Equal("pass-4", passed.ReadPassed());
            }
        }

        [Fact]
        public void ActivationSecrets_OtherSeedReadsNothing()
        {
            using (var t = new TempDir())
            {
                var noise = t.File("noise.lk");
                Assert.True(noise.SaveNoxie(null, "n-1", null));

                Assert.Equal("n-1", noise.ReadNoise(""));
                Assert.Null(noise.ReadMachineNoise(""));
                Assert.Null(noise.ReadNoise(Guid.NewGuid().ToString()));
            }
        }

        [Fact]
        public void License_TrialRunsThirtyDaysAndUnreadableTextLoadsNothing()
        {
            Assert.False(SyriraLicense.TrialLicense(SyriraEditionType.Trial, DateTime.Now.AddDays(-29)).HasExpired());
            Assert.True(SyriraLicense.TrialLicense(SyriraEditionType.Trial, DateTime.Now.AddDays(-31)).HasExpired());
            Assert.Null(SyriraLicense.LoadRawData("not a licence"));
        }
    }
}
