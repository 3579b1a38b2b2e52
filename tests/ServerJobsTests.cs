/*
 * Checks the player's server traffic by running command scripts and matching the logged requests,
 * responses and on-screen texts. It covers sign-in and keep-alive timing, the online and combo red
 * packets, the cash-out flow and the event reports. Request and response bodies are matched as
 * literal fragments. Tokens and order IDs read from one response are reused to check later
 * requests and labels. Again continues from the saved state, which is how the wallet balance
 * carries into a second run.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Ball2k.Tests
{
    /// <summary>Jobs that talk to the game server (JOBS.md 2, 3, 18, 19, 20, 26), run from the player.</summary>
    [Collection("player")]
    public class ServerJobsTests
    {
        /// <summary>
        /// Path of the cash option clones; a bracketed index picks one option.
        /// </summary>
        private const string Items = "CashUI/ScreenAdaption_Cash_Center/Scroll View/Viewport/Content/CashItem(Clone)";
        /// <summary>
        /// A complete show command for the cash tip, pasted into the script after each step that
        /// should raise one.
        /// </summary>
        private const string Tip = "show CashUI/ScreenAdaption_Cash_Center/TipsCon/TipsText(Clone)";

        [Fact]
        public void SignInHoldsTheTokenTheMenuShowsTheWalletAndKeepAliveFollowsAfter15sThenEvery60s()
        {
            PlayerRun run = PlayerRun.Play(@"wait 14
show SystemUI
wait 2
show SystemUI
wait 58
show SystemUI
wait 3
show RedGiftBtn/MoneyText
drag 0 0
show RedGiftIconBtn/MoneyText");
            run.Shows("Response: 200 -- [{\"type\":\"account_sign_in_social\",\"data\":{\"accessToken\":\"");
            run.Shows("Response: 200 -- [{\"type\":\"redPacket_getWallet\"");
            run.Shows("show RedGiftIconBtn/MoneyText: shown \"0\"");
            run.Shows("show RedGiftBtn/MoneyText: shown \"0\"");
            run.Shows("Response: 200 -- [{\"type\":\"system_keep_alive\"");
            // The three SystemUI checks split the output into four spans: 0–14 s, 14–16 s, 16–74 s
            // and 74–77 s. The counts 0, 1, 0, 1 place the first keep-alive between 14 and 16 s
            // and the next one 60 s later.
            Assert.Equal(new[] { 0, 1, 0, 1 }, run.Output.Split("show SystemUI").Select(part => part.Split("msgtype=system_keep_alive").Length - 1).ToArray());
        }

        [Fact]
        public void OnlineRedPacketShowsOnAGrantItsAdOpensItAndGivingUpCreditsNothing()
        {
            // HongbaoBtn is hidden at 59 s and shown at 61 s, after the grant.
            PlayerRun run = PlayerRun.Play(@"wait 59
show HongbaoBtn
wait 2
show HongbaoBtn
click HongbaoBtn
show RedGiftAdUI
click ADCon/BtnBg
wait 1
show GetCon/MoneyText
show RedGiftBtn/MoneyText
click GetCon/BtnBg
show RedGiftAdUI");
            run.Shows("\"redPacketType\":2,\"redPacketParam\":100}");
            // The token from the grant response is reused to check that the open request sends the
            // same token.
            string token = Regex.Match(run.Output, "\"stateCode\":0,\"redPacketType\":2,\"redPacketToken\":\"(\\w+)\"").Groups[1].Value;
            Assert.Equal(new[] { "hidden", "shown" }, run.Shown("HongbaoBtn"));
            run.Shows("{\"redPacketToken\":\"" + token + "\",\"giveUpFlag\":0}");
            // The same amount appears with two decimals in the packet panel and without the
            // trailing zero on the button.
            run.Shows("show GetCon/MoneyText: shown \"0.30\"");
            run.Shows("show RedGiftBtn/MoneyText: shown \"0.3\"");
            Assert.Equal(new[] { "shown", "hidden" }, run.Shown("RedGiftAdUI"));

            // The second run starts from the saved wallet, so both labels read 0.3 before and
            // after the give-up.
            run.Again(@"wait 61
show RedGiftBtn/MoneyText
drag 0 0
show RedGiftIconBtn/MoneyText
click HongbaoBtn
wait 3
click ADCon/GiveUpText
wait 1
show RedGiftAdUI
show RedGiftIconBtn/MoneyText");
            run.Shows("show RedGiftBtn/MoneyText: shown \"0.3\"");
            Assert.Equal(new[] { "0.3", "0.3" }, Texts(run, "RedGiftIconBtn/MoneyText"));
            run.Shows("\"giveUpFlag\":1}");
            // Giving up credits 0 and leaves the balance at 0.3.
            run.Shows("\"redPacketAmount\":0,\"wallet\":{\"balance\":0.3,");
            run.Shows("show RedGiftAdUI: hidden");
        }

        [Fact]
        public void AComboAsksForARedPacketAndItsGrantOpensOneThatCredits()
        {
            // Level 2 first: two merges of start balls would otherwise level up, and the level-up screen
            // goes before the packet.
            PlayerRun run = PlayerRun.Play("press ShowLog\ntype levelup 1\npress Send").Again(@"wait 1
drag 0 0
wait 0.2
click RandomBallBtn
drag 0 0
collide 1 0
wait 0.3
click RandomBallBtn
drag 0 0
collide 0 1
wait 2
show RedGiftAdUI
click ADCon/BtnBg
wait 1
show GetCon/MoneyText
show RedGiftIconBtn/MoneyText");
            // The combo asks with type 1 and parameter 1, where the online packet used type 2 and
            // parameter 100.
            run.Shows("{\"redPacketType\":1,\"redPacketParam\":1}");
            run.Shows("show RedGiftAdUI: shown");
            run.Shows("\"giveUpFlag\":0}");
            run.Shows("show GetCon/MoneyText: shown \"0.30\"");
            run.Shows("show RedGiftIconBtn/MoneyText: shown \"0.3\"");
        }

        [Fact]
        public void CashShowsTheWalletsOptionsTipsForEachFaultSendsAValidOrderAndListsIt()
        {
            // The script first earns 0.3 from the online packet. It then opens cash-out and steps
            // through one fault per tip before an order succeeds.
            PlayerRun run = PlayerRun.Play(@"wait 61
click HongbaoBtn
click ADCon/BtnBg
wait 1
click GetCon/BtnBg
drag 0 0
click RedGiftIconBtn
wait 0.5
show CashUI
show CurCashNumText
show " + Items + @"[0]/NewUserTips
show " + Items + @"[1]/NewUserTips
show " + Items + @"[3]
click CashHistory
wait 0.5
show NoHistoryTipsText
click HistooryCon/CloseBtn
click RuleBtn
click " + Items + @"[1]
show " + Items + @"[0]/ChoiceImg
click GetBtn
" + Tip + @"
wait 1.3
click UserRuleCon/RightBg
click GetBtn
" + Tip + @"
wait 1.3
click UserRuleCon/RightBg
click " + Items + @"[0]
click GetBtn
click InfoCon/SureBtn
" + Tip + @"
wait 1.3
input zhifubao a@b.c
click InfoCon/SureBtn
" + Tip + @"
wait 1.3
input TrueName Wang
click InfoCon/SureBtn
" + Tip + @"
wait 1.3
input PhoneNum 1380000000
click InfoCon/SureBtn
" + Tip + @"
wait 1.3
input PhoneNum 1380000000x
click InfoCon/SureBtn
wait 0.5
" + Tip + @"
wait 1.3
input PhoneNum 13800000000
click InfoCon/SureBtn
wait 0.5
show GetSuccCon
show YourOderNumText
show RedGiftBtn/MoneyText
click CashHistory
wait 0.5
show NoHistoryTipsText
show HistooryCon/ValueBg/Scroll View/Viewport/Content/CashHistoryItem(Clone)/BgUp/OrderNumText
click HistooryCon/CloseBtn
click BackBtn
click BackBtn
show CashUI
click RedGiftBtn
wait 0.5
show CashUI");
            run.Shows("show CashUI: shown");
            run.Shows("show CurCashNumText: shown \"余额：0.3元\"");
            run.Shows("[0]/NewUserTips: shown");
            run.Shows("[1]/NewUserTips: hidden");
            // The fourth option clone is reported as none rather than shown or hidden.
            run.Shows("[3]: none");
            run.Shows("show NoHistoryTipsText: shown");
            run.Shows("OpenURL http://cdn.example/notice/notice.html");
            run.Shows("[0]/ChoiceImg: hidden");
            // Seven tips, in order: one after choosing option 1 and pressing get, and one before
            // the rules are agreed. Then one each for the empty account, name and phone, one for
            // the ten-digit phone, and one after the number with a letter is sent.
            Assert.Equal(new[] { "余额不足", "请先同意提现规则", "请输入支付宝账号", "请输入真实姓名", "请输入手机号", "请输入正确的手机号", "提现失败，请核对信息后重试" },
                Texts(run, "TipsCon/TipsText(Clone)"));
            // Exactly one error response with this code comes back, matching the single failure
            // tip.
            Assert.Single(Regex.Matches(run.Output, "Response: 200 -- \\[\\{\"type\":\"system_error\",\"data\":\\{\"code\":\"103021\""));
            // The order ID from the response must appear both as the order number and in the
            // history item.
            string id = Regex.Match(run.Output, "\"withdrawalOrder\":\\{\"id\":(\\d+),").Groups[1].Value;
            run.Shows("\"amount\":0.3,\"alipayAccount\":\"a@b.c\",\"realName\":\"Wang\",\"mobilePhone\":\"13800000000\"}");
            run.Shows("show GetSuccCon: shown");
            run.Shows("show YourOderNumText: shown \"" + id + "\"");
            run.Shows("show RedGiftBtn/MoneyText: shown \"0\"");
            // The empty-history label shows before the order and is hidden after it.
            Assert.Equal(new[] { "shown", "hidden" }, run.Shown("NoHistoryTipsText"));
            run.Shows("CashHistoryItem(Clone)/BgUp/OrderNumText: shown \"订单号：" + id + "\"");
            // CashUI is shown, closed by the two back clicks, then reopened from RedGiftBtn.
            Assert.Equal(new[] { "shown", "hidden", "shown" }, run.Shown("CashUI"));
        }

        [Fact]
        public void LevelMissionAndAdEventsReachTheServerAsReportsAndTalkingData()
        {
            // Levelling up, restarting the mission and watching the shop ad each produce a report.
            PlayerRun run = PlayerRun.Play(@"wait 1
press ShowLog
type levelup 1
press Send
click MenuUI/ScreenAdaption_Menu_RightUp/RestartButton
click SureUI/SureBtn
click restBtn
click MenuUI/ScreenAdaption_Menu_LeftUp/ShopBtn
click ShopUI/ScreenAdaption_ShopUI_Down/RightShowMoney
wait 1");
            run.Shows("Response: 200 -- [{\"type\":\"system_client_report\",\"data\":{\"key\":\"PlayerLevel\",\"value\":\"2\"");
            run.Shows("Response: 200 -- [{\"type\":\"system_client_report\",\"data\":{\"key\":\"PlayerMission\",\"value\":\"1\"");
            run.Shows("Response: 200 -- [{\"type\":\"system_client_report\",\"data\":{\"key\":\"AdsComp\",\"value\":\"GetShopAdBtnCoin_Rewarded\"");
            run.Shows("Response: 200 -- [{\"type\":\"system_client_report\",\"data\":{\"key\":\"AdsDetail\",\"value\":\"GetShopAdBtnCoin\",\"value2\":\"RewardedVideo\",\"value3\":\"Rewarded\"");
            run.Shows("[TalkingData] TrackEventWithParameters adEvent adEvent AdsComp=GetShopAdBtnCoin_Rewarded");
        }

        /// <summary>
        /// Collects, in output order, the quoted text of every show line that contains name.
        /// Regex.Escape makes "(Clone)" match literally, and since "." stops at a newline, each
        /// capture stays within one line.
        /// </summary>
        private static string[] Texts(PlayerRun run, string name)
        {
            return Regex.Matches(run.Output, "show [^\\n]*" + Regex.Escape(name) + ": shown \"(.*)\"").Select(m => m.Groups[1].Value).ToArray();
        }
    }
}
