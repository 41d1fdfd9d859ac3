namespace Syrira.Tests.ControlCenter
{
    using System.Threading;

    using Syrira.Applications.ControlCenter3.Core.Utilities;
    using Syrira.Applications.ControlCenter3.UI.Controllers._14_PredictionProfile;

    using Xunit;

    public class PresentationUtilitiesTests
    {
        [Fact]
        public void SmartAdjustTextCutsAtTheWeightedLengthWhereCapitalsWeighMore()
        {
            Assert.Equal("categoryimportab", "categoryimportabc".SmartAdjustText());
            Assert.Equal("ABCDEFGHIJKL", "ABCDEFGHIJKLM".SmartAdjustText());
            Assert.Equal(string.Empty, ((string)null).SmartAdjustText());
        }

        [Fact]
        public void DynamicWaitRunsTheActionOnceAfterAQuietPeriod()
        {
            int runs = 0;
            var ran = new ManualResetEvent(false);
            var wait = DynamicWaitUtility.Create(() => { Interlocked.Increment(ref runs); ran.Set(); }, 1, 1);
            wait.PerformOperationWhenThereAreXSecondsWithNoChanges();
            wait.PerformOperationWhenThereAreXSecondsWithNoChanges();
            Assert.True(ran.WaitOne(10000));
            Thread.Sleep(1500);
            Assert.Equal(1, runs);
        }

        [Fact]
        public void DynamicWaitRunsAgainForAChangeMadeWhileTheActionRuns()
        {
            int runs = 0;
            var running = new ManualResetEvent(false);
            var release = new ManualResetEvent(false);
            var wait = DynamicWaitUtility.Create(() => { if (Interlocked.Increment(ref runs) == 1) { running.Set(); release.WaitOne(10000); } }, 1, 1);
            wait.PerformOperationWhenThereAreXSecondsWithNoChanges();
            Assert.True(running.WaitOne(10000));
            wait.PerformOperationWhenThereAreXSecondsWithNoChanges();
            release.Set();
            Assert.True(SpinWait.SpinUntil(() => runs == 2, 10000));
        }
    }
}
