using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Ball2k.Tests
{
    /// <summary>Jobs of play (JOBS.md 5-14), run from the player; a save written beforehand sets the balls up.</summary>
    [Collection("player")]
    public class PlayJobsTests
    {
        private const string Over = "OverUI/ScreenAdaption_OverUI_Center/Viewport/";
        private const string LevelUp = "LevelUpUI/ScreenAdaption_LevelUpUI_Center/Viewport/";
        private const string Bomb = "click MenuUI/ScreenAdaption_Menu_DownRight/BombBtn\n";
        // The first touch fires the start ball and shows the prop buttons; the fallback brings the next ball.
        private const string FirstTouch = "drag 0 0\nwait 2.5\n";

        /// <summary>Writes fields (JSON members) into the saved BASE_INFO, as a previous session would have left it.</summary>
        private static PlayerRun Save(PlayerRun run, string fields)
        {
            return run.EditSave(info =>
            {
                foreach (KeyValuePair<string, JsonNode> field in JsonNode.Parse("{" + fields + "}").AsObject())
                {
                    info[field.Key] = field.Value.DeepClone();
                }
            });
        }

        /// <summary>Saved balls as x:y:z:power:gemX:gemY:gemZ records.</summary>
        private static List<string[]> Balls(string info)
        {
            return info.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(b => b.Split(':')).ToList();
        }

        private static List<string[]> Balls(PlayerRun run)
        {
            return Balls(run.BaseInfo().GetProperty("CurBallsInfo").GetString());
        }

        /// <summary>The lines the show commands printed, in order.</summary>
        private static List<string> Shown(PlayerRun run)
        {
            return run.Output.Split('\n').Where(l => l.StartsWith("show ")).Select(l => l.Trim()).ToList();
        }

        private static int Saved(PlayerRun run, string name)
        {
            return (int)run.BaseInfo().GetProperty(name).GetDouble();
        }

        [Fact]
        public void DragAimsWithinTheWallsFiresAndTheFiredBallsAreSaved()
        {
            PlayerRun run = PlayerRun.Play(@"drag 0 1
wait 2.5
show GameSpart/Ball(Clone)[1]
drag 0 -3
wait 2.5
drag 0 -1
show GameSpart/Ball(Clone)[3]
collide 2 0
wait 0.2
show GameSpart/Ball(Clone)[3]
wait 1.5");
            // The 2 s fallback brings the second ball, a contact the fourth.
            Assert.Equal(new[] { "show GameSpart/Ball(Clone)[1]: shown", "show GameSpart/Ball(Clone)[3]: none", "show GameSpart/Ball(Clone)[3]: shown" }, Shown(run));
            // Aimed to 1; the drag to -3 lies past the wall and leaves the ball at 0; the third (at -1) may have merged into the first.
            List<string> xs = Balls(run).Select(b => b[4]).ToList();
            Assert.Contains("1", xs);
            Assert.Contains("0", xs);
            Assert.All(xs, x => Assert.Contains(x, new[] { "1", "0", "-1" }));

            // A fired ball landing on either floor piece brings exactly one new aiming ball, past the fallback too.
            run = PlayerRun.Play(@"drag 0 1
wait 0.5
collide 0 UnderLeft
wait 2.5
show GameSpart/Ball(Clone)[1]
show GameSpart/Ball(Clone)[2]
drag 0 -1
wait 0.5
collide 1 UnderRight
wait 2.5
show GameSpart/Ball(Clone)[2]
show GameSpart/Ball(Clone)[3]");
            Assert.Equal(new[] { "show GameSpart/Ball(Clone)[1]: shown", "show GameSpart/Ball(Clone)[2]: none", "show GameSpart/Ball(Clone)[2]: shown", "show GameSpart/Ball(Clone)[3]: none" }, Shown(run));
            run.DoesNotShow("Exception: ");
        }

        [Fact]
        public void TwoBallsOfOnePowerMergeAndScoreOthersDoNot()
        {
            PlayerRun run = Save(new PlayerRun(), "\"Score\":10,\"HighestScore\":12,\"CurBallsInfo\":\"0:305:0:2:0:0:0;0:305:0:2:0.5:0:0;0:305:0:1:-1:0:0;\"").Again(@"collide 0 2
wait 1.5
collide 0 1
wait 1.5
show CurScoreText
show BestScoreText");
            Assert.Equal(new[] { "show CurScoreText: shown \"14\"", "show BestScoreText: shown \"14\"" }, Shown(run));
            Assert.Equal(new[] { "1", "3" }, Balls(run).Select(b => b[3]).OrderBy(p => p));
            Assert.Equal(14, Saved(run, "Score"));
            Assert.Equal(14, Saved(run, "HighestScore"));
            Assert.Equal(2, Saved(run, "CurExp"));
        }

        [Fact]
        public void ExpPastTheLevelRaisesItShowsLevelUpAndItsCloseReturnsToTheMenu()
        {
            const string close = "click " + LevelUp + "closeBtn\n";
            PlayerRun run = Save(new PlayerRun(), "\"CurExp\":4.0,\"CurBallsInfo\":\"0:305:0:2:0:0:0;0:305:0:2:0.5:0:0;\"").Again("collide 0 1\nwait 1.5\nshow " + LevelUp + "LevelTipsText\n" + close);
            Assert.Equal(new[] { "show " + LevelUp + "LevelTipsText: shown \"Lv.2\"" }, Shown(run));
            run.DoesNotShow("PlayLvUpAD");

            // Above option 1405 (2) the close also shows an interstitial. ShowOverUIText hides the menu first.
            Save(run, "\"CurExp\":19.0,\"CurBallsInfo\":\"0:305:0:2:0:0:0;0:305:0:2:0.5:0:0;\"").Again("click MenuUI/ScreenAdaption_Menu_Center/Center/ShowOverUIText\nshow MenuUI\ncollide 0 1\nwait 1.5\nshow "
                + LevelUp + "LevelTipsText\n" + close + "show LevelUpUI\nshow MenuUI");
            Assert.Equal(new[] { "show MenuUI: hidden", "show " + LevelUp + "LevelTipsText: shown \"Lv.3\"", "show LevelUpUI: hidden", "show MenuUI: shown" }, Shown(run));
            run.Shows("AdsComp=PlayLvUpAD_Rewarded");
            Assert.Equal(3, Saved(run, "Level"));
        }

        private const string GoalMerge = "\"CurBallsInfo\":\"0:305:0:4:0:0:0;0:305:0:4:0.5:0:0;0:305:0:1:-1:0:0;\"";

        [Fact]
        public void TheGoalBallRunsTheVictoryFallAndAdvancesTheMission()
        {
            PlayerRun run = Save(new PlayerRun(), GoalMerge).Again(@"collide 0 1
wait 4
show ContextView/CanvasGame[1]
wait 7
show ContextView/CanvasGame[1]
show ContextView/CanvasBg[1]
show CanvasGame/GameSpart/Ball(Clone)[1]
drag 0 1
wait 2.5
show CanvasGame/GameSpart/Ball(Clone)[1]");
            // The new canvases stand beside the old ones, which go; then a new aiming ball is fired and the next one comes.
            Assert.Equal(new[] { "show ContextView/CanvasGame[1]: shown", "show ContextView/CanvasGame[1]: none", "show ContextView/CanvasBg[1]: none",
                "show CanvasGame/GameSpart/Ball(Clone)[1]: none", "show CanvasGame/GameSpart/Ball(Clone)[1]: shown" }, Shown(run));
            Assert.Equal(2, Saved(run, "Mission"));
            Assert.Equal(1, Saved(run, "KeyBoxLevelNumCount"));

            // The last mission's goal leads back to mission 1 with score and balls cleared.
            Save(run, "\"Mission\":3,\"IsDroping\":false,\"CurBallsInfo\":\"0:305:0:6:0:0:0;0:305:0:6:0.5:0:0;0:305:0:1:-1:0:0;\"").Again("collide 0 1\nwait 11");
            Assert.Equal(1, Saved(run, "Mission"));
            Assert.Equal(0, Saved(run, "Score"));
            Assert.Empty(Balls(run));

            // Another ball on the board there is cleared with the rest, not saved with power 0; the next launch brings a ball that fires and is saved.
            Save(run, "\"Mission\":3,\"CurBallsInfo\":\"0:305:0:6:0:0:0;0:305:0:6:0.5:0:0;0:305:0:2:-1.5:0:0;\"").Again("wait 0.5\ncollide 0 1\nwait 12");
            Assert.Empty(Balls(run));
            run.Again("drag 0 1\nwait 0.5\ncollide 0 UnderLeft\nwait 0.5");
            run.DoesNotShow("Exception: ");
            Assert.Single(Balls(run));

            // A goal ball beside the target flies onto it in about a second, and the fall starts as soon.
            run = Save(new PlayerRun(), "\"CurBallsInfo\":\"0:20:0:4:0:0:0;0:20:0:4:0.5:0:0;\"").Again("collide 0 1\nwait 3.5\nshow ContextView/CanvasGame[1]");
            Assert.Equal(new[] { "show ContextView/CanvasGame[1]: shown" }, Shown(run));
        }

        [Fact]
        public void GameOverShowsTheScoresContinueRemovesTheSmallBallsAndRestartResets()
        {
            PlayerRun run = Save(new PlayerRun(), "\"Mission\":2,\"Score\":30,\"HighestScore\":50,\"CurBallsInfo\":\"0:305:0:5:0:0:0;0:305:0:2:0.5:0:0;0:305:0:1:-1:0:0;\"").Again(@"collide 0 CheckLayer/CheckPoint0
collide 0 CheckLayer/CheckPoint1
collide 0 CheckLayer/CheckPoint2
drag 0 0
collide 3 0
wait 0.5
show " + Over + @"OverUI/UpCon/Numtext
show " + Over + @"OverUI/UpCon/HiNumtext
click " + Over + @"OverUI/Btn
wait 2
show OverUI
show CurScoreText
show GameSpart/Ball(Clone)[1]
show GameSpart/Ball(Clone)[2]
drag 0 0
collide 1 0
wait 0.5
click " + Over + @"OverUI/restBtn
wait 0.5
show GameSpart/Ball(Clone)[1]");
            // Continue removes and scores the fired balls up to mission 2's largest spawn (4): the 2, the 1 and the one fired.
            string firstSave = run.Output.Split('\n').First(l => l.StartsWith("str  ")).Substring(5).Trim();
            int score = 30 + 4 + 2 + (1 << int.Parse(Balls(firstSave)[3][3]));
            Assert.Equal(new[] { "show " + Over + "OverUI/UpCon/Numtext: shown \"30\"", "show " + Over + "OverUI/UpCon/HiNumtext: shown \"50\"", "show OverUI: hidden",
                "show CurScoreText: shown \"" + score + "\"", "show GameSpart/Ball(Clone)[1]: shown", "show GameSpart/Ball(Clone)[2]: none", "show GameSpart/Ball(Clone)[1]: none" }, Shown(run));
            Assert.Equal(1, Saved(run, "Mission"));
            Assert.Equal(0, Saved(run, "Score"));
            Assert.Empty(Balls(run));
        }

        [Fact]
        public void TheMenusRestartAsksFirstSureLeadsToGameOverCloseCloses()
        {
            PlayerRun run = PlayerRun.Play(@"click MenuUI/ScreenAdaption_Menu_RightUp/RestartButton
show " + Over + @"SureUI
show " + Over + @"OverUI
click OverUI/ScreenAdaption_OverUI_RightUp/CloseBtn
show OverUI
click MenuUI/ScreenAdaption_Menu_RightUp/RestartButton
click " + Over + @"SureUI/SureBtn
show " + Over + @"SureUI
show " + Over + "OverUI");
            Assert.Equal(new[] { "show " + Over + "SureUI: shown", "show " + Over + "OverUI: hidden", "show OverUI: hidden", "show " + Over + "SureUI: hidden", "show " + Over + "OverUI: shown" }, Shown(run));
        }

        [Fact]
        public void PropsSpawnTheirBallUseOneWhenFiredAndAnAdGivesMoreWhenNoneAreLeft()
        {
            PlayerRun run = Save(new PlayerRun(), "\"PropBall_Bomb\":1,\"PropBall_Fuse\":1").Again(FirstTouch + Bomb + @"show BombBtnTipsText
drag 0 0
show BombBtnTipsAd
" + Bomb + @"show BombBtnTipsText
wait 2.5
click MenuUI/ScreenAdaption_Menu_DownLeft/RandomBallBtn
show RandomBallTipsText
drag 0 0
show RandomBallTipsAd
click MenuUI/ScreenAdaption_Menu_DownLeft/RandomBallBtn
show RandomBallTipsText");
            Assert.Equal(new[] { "show BombBtnTipsText: shown \"X1\"", "show BombBtnTipsAd: shown", "show BombBtnTipsText: shown \"X2\"",
                "show RandomBallTipsText: shown \"X1\"", "show RandomBallTipsAd: shown", "show RandomBallTipsText: shown \"X2\"" }, Shown(run));
            run.Shows("AdsComp=GetBombNum_Rewarded");
            run.Shows("AdsComp=GetRandomBallNum_Rewarded");
            Assert.Equal(2, Saved(run, "PropBall_Bomb"));
            Assert.Equal(2, Saved(run, "PropBall_Fuse"));
        }

        [Fact]
        public void AnInterstitialComesEveryTenSpawnedBallsCountedAfreshAfterALevelUp()
        {
            // One ball at start, one after the first touch and 4 by the bomb button; the level-up resets the count and brings back the tutorial
            // layout, so a touch shows the props again and brings one; 8 more, then 10 more give one ad (at the first: the count is reset after it).
            PlayerRun run = Save(new PlayerRun(), "\"CurExp\":4.0,\"CurBallsInfo\":\"0:305:0:2:0:0:0;0:305:0:2:0.5:0:0;\"").Again(
                FirstTouch + string.Concat(Enumerable.Repeat(Bomb, 4)) + "collide 0 1\nwait 1.5\n" + FirstTouch + string.Concat(Enumerable.Repeat(Bomb, 8)) + "show BombBtn\n" + string.Concat(Enumerable.Repeat(Bomb, 10)));
            string[] parts = run.Output.Split("show BombBtn:");
            Assert.Equal(2, Saved(run, "Level"));
            Assert.DoesNotContain("CreatBallAD", parts[0]);
            Assert.Single(parts[1].Split('\n'), l => l.Contains("AdsComp=CreatBallAD_Rewarded"));
        }

        [Fact]
        public void ARestartRebuildsTheSavedBallsAndResumesASavedVictoryFall()
        {
            PlayerRun run = PlayerRun.Play("drag 0 1\nwait 2.5\ndrag 0 -1\ncollide 1 0\nwait 0.2");
            List<string> saved = Balls(run).Select(b => string.Join(":", b)).ToList();
            Assert.Equal(2, saved.Count);
            run.Again("show GameSpart/Ball(Clone)[2]\nshow GameSpart/Ball(Clone)[3]\ndrag 0 0\ncollide 2 0\nwait 0.2");
            Assert.Equal(new[] { "show GameSpart/Ball(Clone)[2]: shown", "show GameSpart/Ball(Clone)[3]: none" }, Shown(run));
            Assert.Subset(Balls(run).Select(b => string.Join(":", b)).ToHashSet(), saved.ToHashSet());

            // Quit during the fall that the goal merge starts: the next launch plays it out, without advancing the mission again.
            run = Save(new PlayerRun(), GoalMerge).Again("collide 0 1\nwait 1");
            Assert.True(run.BaseInfo().GetProperty("IsDroping").GetBoolean());
            run.Again("wait 4\nshow ContextView/CanvasGame[1]\nwait 6\nshow ContextView/CanvasGame[1]");
            Assert.Equal(new[] { "show ContextView/CanvasGame[1]: shown", "show ContextView/CanvasGame[1]: none" }, Shown(run));
            Assert.Equal(2, Saved(run, "Mission"));
        }

        [Fact]
        public void ANewDateResetsTheDaysTurnTableSpins()
        {
            PlayerRun run = Save(new PlayerRun(), "\"LastLoginDate\":20000101,\"TurnYetTimes\":3").Again("wait 0.1");
            Assert.Equal(0, Saved(run, "TurnYetTimes"));
            Assert.Equal(int.Parse(DateTime.Now.ToString("yyyyMMdd")), Saved(run, "LastLoginDate"));

            Save(run, "\"TurnYetTimes\":3").Again("wait 0.1");
            Assert.Equal(3, Saved(run, "TurnYetTimes"));
        }
    }
}
