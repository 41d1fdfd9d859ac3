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
        public void License_UnreadableTextLoadsNothing()
        {
            Assert.Null(SyriraLicense.LoadRawData("not a licence"));
        }
    }
}
