namespace Syrira.Tests.ControlCenter
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using ResilientFileDownloader.SingleThreadedDownloader;
    using Syrira.Adapter.CentralWcfConnector.Clients;
    using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
    using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
    using Syrira.Applications.ControlCenter3.Core.Managers.VersionDownloader;
    using Syrira.Data.ConfigurationDB;
    using Syrira.Infra.CommonUtilities;
    using Syrira.Stubs.UpdateServer;
    using Xunit;

    public class DownloaderTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly byte[] installer = new byte[2 * 1024 * 1024 + 7];
        private readonly UpdateServer server;
        private readonly CentralServiceFixture central = new CentralServiceFixture();

        public DownloaderTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "assets/static/varBin"));
            new Random(1).NextBytes(installer);
            File.WriteAllBytes(Path.Combine(folder, "setup.exe"), installer);
            server = new UpdateServer(folder, CentralServiceFixture.FreePort());
            AdapterPeripheralsWcfClient.Instance.SetVersionInformation(new V2_Configuration_Version { Syrira_VersionNumber = 2 });
            ConfigManager.Instance.Edition = SyriraEditionType.Universal;
            VersionDetailsDownloaderManager.UpdatesServerAddress = server.BaseAddress;
            Feed("setup.exe");
        }

        public void Dispose()
        {
            server.Dispose();
            central.Dispose();
            Directory.Delete(folder, true);
            Directory.Delete(ControlCenterFileSystemManager.Instance.GetSessionFolderForDownloads(), true);
        }

        private void Feed(string installerName)
        {
            File.WriteAllText(Path.Combine(folder, "assets/static/varBin/updates_universal.0.json"),
                "{\"Version\":2.5,\"UniversalInstallerUrl\":\"" + server.BaseAddress + installerName + "\"}");
            Assert.True(VersionDetailsDownloaderManager.Instance.OnDemandCheckForNewVersion());
        }

        private string DownloadLatest()
        {
            var done = new TaskCompletionSource<string>();
            Assert.True(SetupFileDownloaderManager.Instance.Async_DownloadLatestSyriraVersion(path => done.SetResult(path), () => done.SetResult(null)));
            Assert.True(done.Task.Wait(TimeSpan.FromSeconds(30)));
            return done.Task.Result;
        }

        [Fact]
        public void NewerVersionInTheFeed_IsReported_AnEqualOneIsNot()
        {
            Assert.True(VersionDetailsDownloaderManager.Instance.IsThereNewVersionOfSyriraAvailable());
            Assert.Equal("?webSafe=2", server.RequestedUrls.Last().Query);

            var version = ConfigManager.Instance.Version;
            version.Syrira_VersionNumber = 2.5;
            ConfigManager.Instance.UpdateVersion(version);
            Assert.False(VersionDetailsDownloaderManager.Instance.IsThereNewVersionOfSyriraAvailable());
        }

        [Fact]
        public void MultiPartDownload_WritesTheServedFile_WithProgress()
        {
            Assert.Equal(installer, File.ReadAllBytes(DownloadLatest()));
            var progress = AdapterPeripheralsWcfClient.Instance.GetProgress();
            Assert.Equal("Downloading setup file for version: v2.5", progress.ProgressLabelString);
            Assert.Equal(2, progress.CurrentlyProcessedItems);
            Assert.Equal(2, progress.TotalItemsToProcess);
        }

        [Fact]
        public void ACancel_DoesNotStopTheNextDownload()
        {
            SetupFileDownloaderManager.Instance.CancelActiveDownload();
            Assert.Equal(installer, File.ReadAllBytes(DownloadLatest()));
        }

        [Fact]
        public void WithoutRangeSupport_TheSingleThreadEngineWritesTheFile()
        {
            server.SupportsRanges = false;
            Assert.Equal(installer, File.ReadAllBytes(DownloadLatest()));
        }

        [Fact]
        public void MissingInstaller_EndsInTheErrorCallback()
        {
            Feed("missing.exe");
            Assert.Null(DownloadLatest());
            Assert.Null(AdapterPeripheralsWcfClient.Instance.GetProgress().ProgressLabelString);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SingleThreadEngine_KeepsTheBytesOfAPartFile(bool serverSupportsRanges)
        {
            server.SupportsRanges = serverSupportsRanges;
            File.WriteAllBytes(Path.Combine(folder, "target.exe.part"), new byte[1000]);
            File.Copy(Path.Combine(folder, "setup.exe"), Path.Combine(folder, "assets/target.exe"));
            var done = new TaskCompletionSource<string>();
            SingleThreadedDownloadServices.Instance.DownloadAsync(server.BaseAddress + "assets/target.exe", folder, p => { }, path => done.SetResult(path), err => done.SetException(err));
            Assert.True(done.Task.Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal(new byte[1000].Concat(installer.Skip(1000)), File.ReadAllBytes(done.Task.Result));
        }

        [Fact]
        public void DisposingTheCopierDuringACopy_EndsItWithCompleted()
        {
            var source = new SlowStream();
            var completed = new ManualResetEvent(false);
            var copier = new StreamCopier();
            copier.Completed += (sender, e) => completed.Set();
            copier.Start(source, new MemoryStream(), 0);
            Assert.True(source.Reading.WaitOne(10000));
            copier.Dispose();
            Assert.True(completed.WaitOne(10000));
        }

        /// <summary>
        /// Hands out one byte per read, slowly, so a copy is still running when the test acts.
        /// </summary>
        private class SlowStream : MemoryStream
        {
            public readonly ManualResetEvent Reading = new ManualResetEvent(false);

            public SlowStream() : base(new byte[1024 * 1024])
            {
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                Reading.Set();
                Thread.Sleep(10);
                return base.Read(buffer, offset, 1);
            }
        }
    }
}
