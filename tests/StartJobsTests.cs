/*
 * Checks what the player does from the start: the menu built from the save, the test scene's
 * labels and buttons, the tutorial hand, the coin counter, the console commands, the SDK start
 * logs and the frame rate. Most tests run a command script and match output lines. The first test
 * and the command test then run Again to see saved values reach the next run. The last test skips
 * the player and steps a single FPSManager object directly.
 */
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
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
            // levelup 1 takes Level from 1 to 2 in the save, which the second run then shows.
            Assert.Equal(2, run.BaseInfo().GetProperty("Level").GetInt32());

            run.Again("show MenuUI/ScreenAdaption_Menu_Up/LastLevel/LastLevelText");
            run.Shows("LastLevelText: shown \"2\"");
        }

        [Fact]
        public void TestSceneShowsLocalizedLabelsAndItsButtonsAnswer()
        {
            PlayerRun run = PlayerRun.Play(@"show I18nFoo/ExampleText
show I18nFoo/Text2
press 玩家等级
press 设置-local-en
show I18nFoo/ExampleText
click I18nFoo/LoginButton
click I18nFoo/RedPacketButton
press Show Ads", testScene: true);
            run.Shows("show I18nFoo/ExampleText: shown \"氧气\"");
            run.Shows("show I18nFoo/Text2: shown \"开始\"");
            run.Shows("level = 1, levelDef = { PlayerLevelDef LevelUpExp = 5, Id = 1}");
            run.Shows("show I18nFoo/ExampleText: shown \"Oxygen\"");
            Assert.Equal(2, run.Output.Split("?msgtype=account_sign_in_social").Length - 1);
            run.Shows("?msgtype=redPacket_getWallet");
            run.Shows("[TEST] onAdRewared");
            // Any exception line fails the test, so every button press must finish cleanly.
            run.DoesNotShow("Exception: ");
        }

        [Fact]
        public void TheFirstTouchHidesTheTutorialAndAnotherScreenBringsItBack()
        {
            PlayerRun run = PlayerRun.Play(@"show TipsHand
drag 0 0
show TipsHand
click MenuUI/ScreenAdaption_Menu_LeftUp/ShopBtn
show TipsHand");
            // The hand hides on the first drag and returns once the shop opens.
            Assert.Equal(new[] { "shown", "hidden", "shown" }, run.Shown("TipsHand"));
        }

        [Fact]
        public void CoinsReachTheCounterFlyAndATipShowsItsLocalizedText()
        {
            PlayerRun run = PlayerRun.Play(@"press ShowLog
type coin 50
press Send
show CoinConText
click MenuUI/ScreenAdaption_Menu_LeftUp/ShopBtn
click ShopUI/ScreenAdaption_ShopUI_Down/RightShowMoney
show CoinConText
show TopUI/ScreenAdaption_TopUI_Center/FlyCon/FlyMoveFabs(Clone)
wait 2
show TopUI/ScreenAdaption_TopUI_Center/FlyCon/FlyMoveFabs(Clone)
click MenuUI/ScreenAdaption_Menu_LeftUp/FullLevelIconBtn
click FullLevelMoneyUI/ScreenAdaption_FullLevelMoneyUI_Center/GetBtn
show TipsUI/ScreenAdaption_TipsUI_Center/TipsCon/TipsText(Clone)");
            // The coin command adds 50 to 200, giving 250; the shop's ad button then adds 50 more,
            // giving 300.
            run.Shows("show CoinConText: shown \"250\"");
            run.Shows("show CoinConText: shown \"300\"");
            // The fly effect is present right after the payout and reported as none two seconds
            // later.
            Assert.Equal(new[] { "shown", "none" }, run.Shown("FlyMoveFabs(Clone)"));
            run.Shows("TipsText(Clone): shown \"还未满级，暂不能领取\"");
        }

        [Fact]
        public void EachGmCommandDoesWhatItSaysAndBadInputIsReported()
        {
            // Each command is typed, then sent. nope and "coin abc" are meant to fail, and the
            // final gem checks that the command adds to the total.
            PlayerRun run = PlayerRun.Play(@"press ShowLog
type gem 2
press Send
type coin 5
press Send
type mis 2
press Send
type levelup 1
press Send
type ads 1
press Send
type def-mis 1
press Send
type def-opt 0
press Send
type nope 1
press Send
type coin abc
press Send
type gem 1
press Send");
            // gem 2 reads 10 and the later gem 1 reads 11, so gem adds to the balance; likewise
            // coin 5 on 200 gives 205.
            run.Shows("[Shell] Evaluate Gem changed:10.");
            run.Shows("[Shell] Evaluate Coin changed:205.");
            run.Shows("[Shell] Evaluate Mission changed:2.");
            run.Shows("[Shell] Evaluate Level up :2.");
            run.Shows("AdsComp=MissionClearBall_Rewarded");
            run.Shows("[Shell] Evaluate Mission 1 ---- MissionDef {[MissionDef Id=  1, GoalBallId=  5");
            run.Shows("[Shell] Evaluate GameOptions");
            run.Shows("[Shell] Not found cmd handler nope -- nope 1");
            run.Shows("[Shell] Parse Arg Error");
            run.Shows("[Shell] Evaluate Gem changed:11.");
            JsonElement saved = run.BaseInfo();
            Assert.Equal(2, saved.GetProperty("Level").GetInt32());

            // The second run starts from the saved level 2; reset brings Level back to 1 and
            // stores the skin data as the string "null".
            run.Again(@"press ShowLog
type clearball 0
press Send
type reset 0
press Send");
            run.Shows("[Shell] Evaluate clear ball.");
            run.Shows("[Shell] Evaluate 重置成功.");
            Assert.Equal(1, run.BaseInfo().GetProperty("Level").GetInt32());
            Assert.Equal("null", run.Prefs()["BUY_SKIN_DATA"].GetString());
        }

        [Fact]
        public void SdksStartAndLog()
        {
            PlayerRun run = PlayerRun.Play("wait 1");
            run.Shows("[Tracking] init YOUR_TRACKING_APP_KEY 2048Ball");
            run.Shows("[TalkingData] SessionStarted YOUR_TALKINGDATA_APP_ID 2048ball");
            run.Shows("[TalkingData] OnLogin");
        }

        [Fact]
        public void FpsManagerSetsTheFrameRateAtStart()
        {
            // FPSManager is created on its own, outside the player, and one Host.Step lets its
            // start code set the frame rate to 120.
            new UnityEngine.GameObject("FPSManager").AddComponent<FPSManager>();
            UnityEngine.Host.Step();
            Assert.Equal(120, UnityEngine.Application.targetFrameRate);
        }

    }
}
