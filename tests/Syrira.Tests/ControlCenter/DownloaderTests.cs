namespace Syrira.Tests.ControlCenter
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Downloader.Example;
    using ResilientFileDownloader.SingleThreadedDownloader;
    using Syrira.Stubs.UpdateServer;
    using Xunit;

    public class DownloaderTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string target;
        private readonly byte[] installer = new byte[300 * 1024 + 7];
        private readonly UpdateServer server;

        public DownloaderTests()
        {
            target = Path.Combine(folder, "target");
            Directory.CreateDirectory(target);
            new Random(1).NextBytes(installer);
            File.WriteAllBytes(Path.Combine(folder, "setup.exe"), installer);
            server = new UpdateServer(folder);
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
        }

        private static T Wait<T>(TaskCompletionSource<T> done)
        {
            Assert.True(done.Task.Wait(TimeSpan.FromSeconds(20)));
            return done.Task.Result;
        }

        [Fact]
        public void MultiPartDownload_WritesTheServedFile_WithProgress()
        {
            var done = new TaskCompletionSource<string>();
            MultiPartDownloadProgress last = null;
            MultiPartDownloader.MultiPartDownload(server.BaseAddress + "setup.exe", target, p => last = p, path => done.SetResult(path), err => done.SetException(err));

            string file = Wait(done);
            Assert.Equal(installer, File.ReadAllBytes(file));
            Assert.Equal(300, last.AlreadyDownloadedSizeInKiB);
            Assert.Equal(300, last.TotalDownloadSizeInKiB);
        }

        [Fact]
        public void WithoutRangeSupport_MultiPartFails_AndSingleThreadResumesThePartFile()
        {
            server.SupportsRanges = false;
            var failed = new TaskCompletionSource<Exception>();
            MultiPartDownloader.MultiPartDownload(server.BaseAddress + "setup.exe", target, p => { }, path => failed.SetResult(null), err => failed.SetResult(err));
            Assert.NotNull(Wait(failed));

            File.WriteAllBytes(Path.Combine(target, "setup.exe.part"), installer.Take(1000).ToArray());
            var done = new TaskCompletionSource<string>();
            SingleThreadedDownloadServices.Instance.DownloadAsync(server.BaseAddress + "setup.exe", target, p => { }, path => done.SetResult(path), err => done.SetException(err));
            Assert.Equal(installer, File.ReadAllBytes(Wait(done)));
        }

        [Fact]
        public void MissingFile_EndsInTheErrorCallback()
        {
            var multi = new TaskCompletionSource<Exception>();
            var single = new TaskCompletionSource<Exception>();
            MultiPartDownloader.MultiPartDownload(server.BaseAddress + "missing.exe", target, p => { }, path => multi.SetResult(null), err => multi.SetResult(err));
            SingleThreadedDownloadServices.Instance.DownloadAsync(server.BaseAddress + "missing.exe", target, p => { }, path => single.SetResult(null), err => single.SetResult(err));
            Assert.NotNull(Wait(multi));
            Assert.NotNull(Wait(single));
        }
    }
}
