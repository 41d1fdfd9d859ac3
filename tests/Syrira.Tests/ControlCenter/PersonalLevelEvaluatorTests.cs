namespace Syrira.Tests.ControlCenter
{
    using Syrira.Applications.ControlCenter3.Core.Managers.PersonalLevels;

    using Xunit;

    public class PersonalLevelEvaluatorTests
    {
        [Theory]
        [InlineData(-30, 1, 0)]
        [InlineData(119, 2, 1)]
        [InlineData(1500, 7, 30)]
        [InlineData(3000, 8, 45)]
        public void SyriraerLevel_MapsSavedTimeToLevelAndThreshold(double seconds, int level, int minutes)
        {
            Assert.Equal(level, PersonalLevelEvaluator.Instance.SyriraerLevel(seconds, out var minutesForLevel));
            Assert.Equal(minutes, minutesForLevel);
        }
    }
}
