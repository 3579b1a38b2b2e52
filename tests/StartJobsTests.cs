using Xunit;

namespace Ball2k.Tests
{
    /// <summary>Jobs of the start (JOBS.md 1, 4, 15, 23, 25, 27), run from the player.</summary>
    [Collection("player")]
    public class StartJobsTests
    {
        [Fact]
        public void BootShowsTheMenuFromTheSaveAndASecondRunShowsWhatTheFirstSaved()
        {
            PlayerRun run = PlayerRun.Play(@"show CurScoreText
show BestScoreText
show MenuUI/ScreenAdaption_Menu_Up/LastLevel/LastLevelText
press ShowLog
type levelup 1
press Send");
            run.Shows("show CurScoreText: shown \"0\"");
            run.Shows("show BestScoreText: shown \"0\"");
            run.Shows("LastLevelText: shown \"1\"");
            Assert.Equal(2, run.BaseInfo().GetProperty("Level").GetInt32());

            run.Again("show MenuUI/ScreenAdaption_Menu_Up/LastLevel/LastLevelText");
            run.Shows("LastLevelText: shown \"2\"");
        }
    }
}
