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
    }
}
