/*
 * Drives the player through scripted sessions for the shop, the turntable, the full-level money
 * panel, the key chests and the settings, then checks the printed output and the saved data. Each
 * test starts a run from a command script, matches lines in run.Output, and reads BaseInfo and
 * Prefs for the state that a later run starts from. EditSave rewrites that state between runs, and
 * Again replays a new script on it, so a test can set up cases that one script alone would not
 * reach. The player collection keeps these tests from running in parallel with the other classes
 * in that collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Ball2k.Tests
{
    /// <summary>Screen jobs (JOBS.md 16, 17, 21, 22, 24), run from the player.</summary>
    [Collection("player")]
    public class ScreenJobsTests
    {
        /// <summary>
        /// Path of the chest items in the key box list; a bracketed index picks one clone and a
        /// suffix picks a child under it, as in the chest clicks below.
        /// </summary>
        private const string Chest = "BoxCon/Scroll View/Viewport/Content/KeyBoxItem(Clone)";

        // Two fired balls of the given power, far from the target ball, ready to merge.
        private static PlayerRun ClearMission(PlayerRun run, int mission, string commands)
        {
            // Mission 1 gives power 4 and mission 3 gives power 6; the power goes into the fourth
            // colon-separated field of both ball entries, which sit half a unit apart at 200 and
            // 200.5.
            int power = mission + 3;
            run.EditSave(info =>
            {
                info["Mission"] = mission;
                info["IsDroping"] = false;
                info["CurBallsInfo"] = $"200:0:0:{power}:0:0:0;200.5:0:0:{power}:0:0:0;";
            });
            // KeyBoxKey is shown three times: before the collision, 0.3 s after it, and 10 s
            // later. The tests match these three lines as one sequence, and the caller's commands
            // run after them.
            return run.Again("show KeyBoxKey\ncollide 0 1\nwait 0.3\nshow KeyBoxKey\nwait 10\nshow KeyBoxKey\n" + commands);
        }

        [Fact]
        public void ShopPricesBuysARandomLockedSkinPicksAnOwnedOneAndPaysAdCoins()
        {
            PlayerRun run = PlayerRun.Play(@"click ShopBtn
show LeftShowMoney/ShowMoneyText
click LeftShowMoney
wait 2
show LeftShowMoney/ShowMoneyText
click LeftShowMoney
click CloseShopBtn
click ShopBtn
click LeftShowMoney
click RightShowMoney
click RightShowMoney
click RightShowMoney
click RightShowMoney
click LeftShowMoney
wait 2
click BallsScroll/Scroll View/Viewport/Content/ShopSkinItem(Clone)[0]
click BgSkinBtn
show LeftShowMoney/ShowMoneyText
click RightShowMoney
show FlyCon/FlyMoveFabs(Clone)
click CloseShopBtn
show ShopUI");
            run.Shows("LeftShowMoney/ShowMoneyText: shown \"100\"");
            run.Shows("LeftShowMoney/ShowMoneyText: shown \"300\"");
            // The 300 is out of reach as soon as the pick's animation ends, and again on reopening.
            Assert.Equal(2, Regex.Matches(run.Output, "player: LeftShowMoney is disabled").Count);
            run.Shows("LeftShowMoney/ShowMoneyText: shown \"150\"");
            run.Shows("FlyMoveFabs(Clone): shown");
            run.Shows("show ShopUI: hidden");
            // BUY_SKIN_DATA is JSON stored as a string inside the prefs, so it is parsed a second
            // time before the unlocked IDs are gathered.
            JsonElement skins = JsonDocument.Parse(run.Prefs()["BUY_SKIN_DATA"].GetString()).RootElement;
            int[] owned = skins.GetProperty("buyBallSkinArr").EnumerateArray().Where(s => s.GetProperty("ifUnlock").GetBoolean()).Select(s => s.GetProperty("ID").GetInt32()).ToArray();
            // Reopened, the shop's ads on the ball tab bring the next skin's price, and the buy button buys it.
            Assert.Equal(new[] { 1001, 1002, 1003 }, owned);
            run.Shows("游戏中更换小球皮肤:BallSkin2\n");
            run.Shows("游戏中更换小球皮肤:BallSkin3\n");
            run.Shows("游戏中更换小球皮肤:BallSkin1\n");
            // The sum is 50: 200 starting coins, less 100, plus four payouts of 50, less 300, plus
            // one more 50.
            Assert.Equal(200 - 100 + 4 * 50 - 300 + 50, run.BaseInfo().GetProperty("Coin").GetInt32());
            Assert.Equal(1001, run.BaseInfo().GetProperty("ChoiceBallSkin").GetInt32());
        }

        [Fact]
        public void TurnTableSpinsFreeThenByAdPaysEachRewardAndTheGiftBoxAndStopsAtTheDailyLimit()
        {
            // One spin is a click followed by an 8 s wait; the script uses it five times, once
            // free and then four more.
            string spin = "click TurnLightBg/TurnBtn\nwait 8\n";
            PlayerRun run = PlayerRun.Play(@"click ScreenAdaption_Menu_DownRight/TurnBtn
show TurnBtnFreeText
" + spin + @"show TurnBtnFreeText
show TimesText
show TurnLightBg/TurnBtn/TurnBtnText
" + string.Concat(Enumerable.Repeat(spin, 4)) + @"show TimesEnoughText
click ReceiveBtn/TurnBtnBg
click CloseTurnUIBtn
show TurnUI");
            run.Shows("show TurnBtnFreeText: shown");
            run.Shows("show TurnBtnFreeText: hidden");
            run.Shows("TurnBtnText: shown");
            run.Shows("show TimesText: shown \"再转4次可开宝箱\"");
            run.Shows("show TimesEnoughText: shown");
            run.Shows("show TurnUI: hidden");
            // Expected totals start at 200 coins plus 100, and 3 of each prop ball; each finished
            // spin found in the output then adds its prize.
            int coin = 200 + 100, fuse = 3, bomb = 3;
            // The pattern captures a single digit, so only IDs 0 to 9 are counted.
            foreach (Match won in Regex.Matches(run.Output, "转盘完成，得到id:(\\d)"))
            {
                int id = int.Parse(won.Groups[1].Value);
                // Prize by ID: ID 1 adds 50 coins and ID 5 adds 100 coins, ID 2 adds one fuse and
                // ID 6 adds two, ID 3 adds one bomb, and IDs 0 and 4 add nothing.
                int number = new[] { 0, 50, 1, 1, 0, 100, 2 }[id];
                coin += id == 1 || id == 5 ? number : 0;
                fuse += id == 2 || id == 6 ? number : 0;
                bomb += id == 3 ? number : 0;
            }
            JsonElement info = run.BaseInfo();
            // Five spins were made, and the gift box counter is back at 0 once ReceiveBtn has
            // claimed it.
            Assert.Equal(5, info.GetProperty("TurnYetTimes").GetInt32());
            Assert.Equal(0, info.GetProperty("TurnGiftBoxYetTimes").GetInt32());
            Assert.Equal(new[] { coin, fuse, bomb }, new[] { info.GetProperty("Coin").GetInt32(), info.GetProperty("PropBall_Fuse").GetInt32(), info.GetProperty("PropBall_Bomb").GetInt32() });

            run.EditSave(save =>
            {
                save["TurnYetTimes"] = 11;
                // With eleven spins used and the last free spin 31 minutes ago, the free label
                // comes back, yet the spin button is disabled and no spin finishes.
                save["TurnLastFreeTurnTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 31 * 60;
            });
            run.Again("click ScreenAdaption_Menu_DownRight/TurnBtn\nshow TurnBtnFreeText\nshow TimesExplainText\n" + spin);
            run.Shows("show TurnBtnFreeText: shown");
            run.Shows("show TimesExplainText: shown");
            run.Shows("player: TurnLightBg/TurnBtn is disabled");
            run.DoesNotShow("转盘完成");
        }

        [Fact]
        public void FullLevelMoneyPanelTellsItIsNotFullLevelAndCloses()
        {
            PlayerRun run = PlayerRun.Play(@"click FullLevelIconBtn
show FullLevelMoneyUI
show FullLevelMoneyUI/ScreenAdaption_FullLevelMoneyUI_Center/MoneyText
click FullLevelMoneyUI/ScreenAdaption_FullLevelMoneyUI_Center/GetBtn
show TipsUI/ScreenAdaption_TipsUI_Center/TipsCon/TipsText(Clone)
click GoOnBtn
show FullLevelMoneyUI");
            run.Shows("show FullLevelMoneyUI: shown");
            run.Shows("MoneyText: shown \"1000元\"");
            // Below full level, the get button only raises this tip; the panel stays open until
            // GoOnBtn hides it.
            run.Shows("TipsText(Clone): shown \"还未满级，暂不能领取\"");
            run.Shows("show FullLevelMoneyUI: hidden");
        }

        [Fact]
        public void ClearedMissionsShowTheKeyIconFlyKeysAndThreeKeysOpenChestsForRewards()
        {
            // An empty script only starts the player, so each ClearMission run begins from the
            // save that this run leaves.
            PlayerRun run = PlayerRun.Play("");
            ClearMission(run, 1, "");
            // Output holds only the latest run, since each check finds exactly three KeyBoxKey
            // lines. On mission 1 the icon appears only after the 10 s wait, and no key is kept.
            Assert.Equal(new[] { "hidden", "hidden", "shown" }, Regex.Matches(run.Output, "show KeyBoxKey: (\\w+)").Select(m => m.Groups[1].Value));
            Assert.Equal(0, run.BaseInfo().GetProperty("KeyBoxKeyNum").GetInt32());

            // On mission 2 the icon shows from the start, and one key is kept.
            ClearMission(run, 2, "");
            Assert.Equal(new[] { "shown", "hidden", "shown" }, Regex.Matches(run.Output, "show KeyBoxKey: (\\w+)").Select(m => m.Groups[1].Value));
            Assert.Equal(1, run.BaseInfo().GetProperty("KeyBoxKeyNum").GetInt32());
            run.DoesNotShow("KeyBoxUI: shown");

            // With two keys held, the key from mission 3 makes three and opens KeyBoxUI for the
            // appended chest clicks.
            run.EditSave(info => info["KeyBoxKeyNum"] = 2);
            ClearMission(run, 3, $@"show KeyBoxUI
click {Chest}[0]/Bg
click {Chest}[1]/Bg
click {Chest}[2]/Bg
wait 1
show {Chest}[0]/Bg/Box
show {Chest}[0]/Bg/ShowReward/NumText
show AdCon
click {Chest}[3]/Bg
show {Chest}[3]/Bg/Box
click AdBtn
click {Chest}[3]/Bg
click {Chest}[4]/Bg
click {Chest}[5]/Bg
click GiveUpBtn
show KeyBoxUI");
            run.Shows("show KeyBoxUI: shown");
            run.Shows("[0]/Bg/Box: hidden");
            // The three keys open three chests. The fourth chest stays closed with AdCon shown
            // until AdBtn is clicked; then it and two more open, six in all.
            run.Shows("show AdCon: shown");
            run.Shows("[3]/Bg/Box: shown");
            run.Shows("show KeyBoxUI: hidden");
            JsonElement info = run.BaseInfo();
            JsonElement[] opened = info.GetProperty("KeyBoxList").EnumerateArray().Where(c => c.GetProperty("state").GetInt32() == 1).ToArray();
            Assert.Equal(6, opened.Length);
            // The first opened chest's saved num must match the reward text read from chest 0.
            run.Shows("ShowReward/NumText: shown \"" + opened[0].GetProperty("num").GetInt32() + "\"");
            // Sums num over the opened chests that carry the given icon.
            int Sum(string icon) => opened.Where(c => c.GetProperty("iconName").GetString() == icon).Sum(c => c.GetProperty("num").GetInt32());
            Assert.Equal(0, info.GetProperty("KeyBoxKeyNum").GetInt32());
            // Each reward kind adds to its base value: 200 coins, 3 fuses and 3 bombs.
            Assert.Equal(200 + Sum("TurnUI_Coin"), info.GetProperty("Coin").GetInt32());
            Assert.Equal(3 + Sum("TurnUI_ColorBall"), info.GetProperty("PropBall_Fuse").GetInt32());
            Assert.Equal(3 + Sum("TurnUI_Bomb"), info.GetProperty("PropBall_Bomb").GetInt32());

            // A key flown while three are held leaves three.
            run.EditSave(info => { info["KeyBoxKeyNum"] = 3; info["KeyBoxLevelNumCount"] = 1; });
            ClearMission(run, 1, "");
            Assert.Equal(3, run.BaseInfo().GetProperty("KeyBoxKeyNum").GetInt32());
        }

        [Fact]
        public void SettingsStoreVolumesAndTheLocaleAndALocaleChangeRerendersLabels()
        {
            // The first press lists the setting items, the second switches the locale to en, and
            // the third changes the volumes.
            PlayerRun run = PlayerRun.Play(@"show I18nFoo/Text2
press 设置-获取选项列表
press 设置-local-en
show I18nFoo/Text2
show I18nFoo/ExampleText(Clone)
press 设置-sound", true);
            run.Shows("[Setting] Setting_GetItemValues");
            run.Shows("I18nFoo/Text2: shown \"开始\"");
            run.Shows("I18nFoo/Text2: shown \"Start\"");
            run.Shows("ExampleText(Clone): shown \"Collect\"");
            JsonElement info = run.BaseInfo();
            Assert.Equal("en", info.GetProperty("Locale").GetString());
            // Only a change from 0.5 is checked, not a particular level.
            Assert.NotEqual(0.5, info.GetProperty("SoundMusicVolume").GetDouble());
            Assert.NotEqual(0.5, info.GetProperty("SoundEffectVolume").GetDouble());
        }
    }
}
