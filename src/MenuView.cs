/*
 * Drives the in-game menu HUD: Init finds each widget by a fixed hierarchy path, adds Button
 * components whose handlers dispatch string events on the injected dispatcher, and then dispatches
 * the two reset events for the bomb and random-ball badges. Other code updates the HUD through the
 * internal Update, Show and Reset methods, which write text, fill amounts, scales and active
 * flags. On iPhone builds the isIosShowRedGift flag of GameSignalManager decides whether the
 * reward, unlock-all and turn buttons appear, and several methods repeat that check before showing
 * them. Init must run before the other methods, since most cached fields stay null until then;
 * only the level and score texts are found lazily.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.dispatcher.eventdispatcher.api;
using DragonBones;

public class MenuView : View {
    /// <summary>
    /// Flipped before each new appearance of the red-packet button, so it alternates between the
    /// low (-588) and high (-250) positions; starting at true makes the first appearance the high
    /// one.
    /// </summary>
    private bool isRedPosDown = true;//是否是红包下来的显示

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    /// <summary>
    /// Listeners register under these same string values, so changing a value silently disconnects
    /// the view from whoever listens for it.
    /// </summary>
    internal const string Event_Click_Start = "Click_Start";
    internal const string Event_Click_ShowOverUI = "Click_ShowOverUI";
    internal const string Event_Click_SettingBtn = "Click_SettingBtn";
    internal const string Event_Click_ResetBtn = "Click_ResetBtn";
    internal const string Event_Click_ShopBtn = "Click_ShopBtn";

    /// <summary>
    /// Unlike the five above, these values carry the Event_ prefix inside the string itself;
    /// listeners must match the value, not the constant name.
    /// </summary>
    internal const string Event_Click_BombBtn = "Event_Click_BombBtn";
    internal const string Event_Click_RandomBallBtn = "Event_Click_RandomBallBtn";
    internal const string Event_Click_TurnBtn = "Event_Click_TurnBtn";
    internal const string Event_ResetBombData = "Event_ResetBombData";
    internal const string Event_ResetRandomBallData = "Event_ResetRandomBallData";

    internal const string Event_OnClickRedGiftAdBtn = "Event_OnClickRedGiftAdBtn";//红包广告按钮点击
    internal const string Event_CheckRedGiftAdBtnShowTime = "Event_CheckRedGiftAdBtnShowTime";//检测广告显示状态
    internal const string Event_OnClickToCashUI = "Event_OnClickToCashUI";//点击提现UI
    internal const string Event_OnClickFullLevelIconBtn = "Event_OnClickFullLevelIconBtn";//点击解锁全部按钮

    private GameObject startText;
    private GameObject showOverUIText;
    private GameObject leftLevelText;
    private GameObject rightLevelText;
    private GameObject settingBtn;
    private GameObject resetBtn;
    private GameObject curScoreText;
    private GameObject bestScoreText;
    private GameObject shopBtn;
    private GameObject expBar;
    private GameObject bombBtn;
    private GameObject randomBallBtn;
    private GameObject turnBtn;
    private GameObject handImg;
    private GameObject redGiftBtn;
    private GameObject redGiftIconBtn;
    private GameObject armaturehongbao;
    private GameObject redGiftLeftUpMoneyText;
    private GameObject redGiftLeftDownMoneyText;
    private GameObject fullLevelIconBtn;
    public GameObject showKeyBoxIcon;

    /// <summary>
    /// Each lookup chains Transform.Find by name, so a renamed or moved node in the hierarchy makes
    /// Find return null and the following .gameObject access throws, stopping Init at that point.
    /// </summary>
    internal void Init()
    {
        startText = transform.Find("ScreenAdaption_Menu_Center").Find("Center").Find("StartText").gameObject;
        showOverUIText = transform.Find("ScreenAdaption_Menu_Center").Find("Center").Find("ShowOverUIText").gameObject;

        settingBtn = transform.Find("ScreenAdaption_Menu_LeftUp").Find("SettingButton").gameObject;
        resetBtn = transform.Find("ScreenAdaption_Menu_RightUp").Find("RestartButton").gameObject;
        shopBtn = transform.Find("ScreenAdaption_Menu_LeftUp").Find("ShopBtn").gameObject;
        expBar = transform.Find("ScreenAdaption_Menu_Up").Find("ExpProBar").Find("ExpBarValue").gameObject;

        bombBtn = transform.Find("ScreenAdaption_Menu_DownRight").Find("BombBtn").gameObject;
        randomBallBtn = transform.Find("ScreenAdaption_Menu_DownLeft").Find("RandomBallBtn").gameObject;
        turnBtn = transform.Find("ScreenAdaption_Menu_DownRight").Find("TurnBtn").gameObject;

        handImg= transform.Find("ScreenAdaption_Menu_Center").Find("Center").Find("TipsHand").gameObject;//手势

        redGiftBtn = transform.Find("ScreenAdaption_Menu_DownLeft").Find("RedGiftBtn").gameObject;//左下提现按钮
        redGiftIconBtn = transform.Find("ScreenAdaption_Menu_LeftUp").Find("RedGiftIconBtn").gameObject;//左上提现按钮
        armaturehongbao= transform.Find("ScreenAdaption_Menu_Center").Find("HongBaoCon").Find("HongbaoBtn").gameObject;//红包动效按钮
        redGiftLeftUpMoneyText = redGiftIconBtn.transform.Find("MoneyText").gameObject;//左上红包金额UI
        redGiftLeftDownMoneyText = redGiftBtn.transform.Find("MoneyText").gameObject;//左下红包金额UI
        fullLevelIconBtn = transform.Find("ScreenAdaption_Menu_LeftUp").Find("FullLevelIconBtn").gameObject;//全部解锁面板按钮

        showKeyBoxIcon = transform.Find("ScreenAdaption_Menu_Down").Find("KeyBoxKey").gameObject;//弹出钥匙光效表示可以领取奖励显示图标

        // The Buttons are created here at runtime rather than taken from the hierarchy, so Init is
        // expected to run once per view.
        startText.AddComponent<Button>().onClick.AddListener(OnClick);
        showOverUIText.AddComponent<Button>().onClick.AddListener(OnShowOverUI);
        settingBtn.AddComponent<Button>().onClick.AddListener(OnClickSettingBtn);
        resetBtn.AddComponent<Button>().onClick.AddListener(OnClickResetBtn);
        shopBtn.AddComponent<Button>().onClick.AddListener(OnClickShopBtn);

        bombBtn.AddComponent<Button>().onClick.AddListener(OnClickBombBtn);
        randomBallBtn.AddComponent<Button>().onClick.AddListener(OnClickRandomBallBtn);
        turnBtn.AddComponent<Button>().onClick.AddListener(OnClickTurnBtn);
        // Both withdrawal buttons share one handler, so listeners of the cash event cannot tell
        // which one was pressed.
        redGiftBtn.AddComponent<Button>().onClick.AddListener(OnClickToCashUI);//左下提现按钮点击
        redGiftIconBtn.AddComponent<Button>().onClick.AddListener(OnClickToCashUI);//左上提现按钮点击
        fullLevelIconBtn.AddComponent<Button>().onClick.AddListener(OnClickFullLevelIconBtn);//全部解锁按钮按钮点击
        armaturehongbao.AddComponent<Button>().onClick.AddListener(OnClickRedGiftAdBtn);//广告红包按钮点击

        handImg.GetComponent<Animation>().Play();//手势创建后直接播放

        // Runs only after every widget is cached, since listeners of the reset events may call
        // back into ResetBombData or ResetRandomBallData right away and use those fields.
        InitData();

        // The flag is read once here; if it turns on later, Open_IosRedGift, ShowTipsUI and
        // ShowRedGiftAdBtn are the places that can show these buttons again.
        if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer) {
            if (!GameSignalManager.getInstance().isIosShowRedGift) {
                redGiftBtn.SetActive(false);
                redGiftIconBtn.SetActive(false);
                armaturehongbao.SetActive(false);
                fullLevelIconBtn.SetActive(false);
                turnBtn.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 初始化按钮UI显示
    /// </summary>
    private void InitData()
    {
        dispatcher.Dispatch(Event_ResetBombData);//重置炸弹UI
        dispatcher.Dispatch(Event_ResetRandomBallData);//重置清理按钮
    }

    private void OnClick()
    {
        dispatcher.Dispatch(Event_Click_Start);
    }

    private void OnShowOverUI()
    {
        Debug.Log("点击了跳转结束界面的UI");
        dispatcher.Dispatch(Event_Click_ShowOverUI);
    }

    /// <summary>
    /// Shows the current level on the left and the next one on the right, then scales each by digit
    /// count; for curLevel 999 the texts are 999 and 1000, so the left keeps scale 1 and the right
    /// drops to 0.9.
    /// </summary>
    internal void UpdateLevelShow(int curLevel)
    {
        if (leftLevelText == null)
        {
            leftLevelText = transform.Find("ScreenAdaption_Menu_Up").Find("LastLevel").Find("LastLevelText").gameObject;
        }
        if (rightLevelText == null)
        {
            rightLevelText = transform.Find("ScreenAdaption_Menu_Up").Find("NextLevel").Find("NextLevelText").gameObject;
        }
        leftLevelText.GetComponent<Text>().text = curLevel.ToString();
        rightLevelText.GetComponent<Text>().text = (curLevel + 1).ToString();

        ChangeLevelScale(curLevel.ToString(), leftLevelText);
        ChangeLevelScale((curLevel + 1).ToString(), rightLevelText);
    }

    private void OnClickSettingBtn()
    {
        dispatcher.Dispatch(Event_Click_SettingBtn);
    }

    private void OnClickResetBtn()
    {
        dispatcher.Dispatch(Event_Click_ResetBtn);
    }
    /// <summary>
    /// The text object is found on first use and cached, like the level texts; formatting goes
    /// through Util.NumToString.
    /// </summary>
    internal void UpdateCurScore(int curScore)
    {
        if (curScoreText == null)
        {
            curScoreText = transform.Find("ScreenAdaption_Menu_Up").Find("CurScore").Find("CurScoreText").gameObject;
        }
        curScoreText.GetComponent<Text>().text = Util.NumToString(curScore);
    }

    internal void UpdateBestScore(int bestScore)
    {
        if (bestScoreText == null)
        {
            bestScoreText = transform.Find("ScreenAdaption_Menu_Up").Find("BestScore").Find("BestScoreText").gameObject;
        }
        bestScoreText.GetComponent<Text>().text = Util.NumToString(bestScore);
    }

    private void OnClickShopBtn()
    {
        dispatcher.Dispatch(Event_Click_ShopBtn);
    }

    internal void UpdateExpValue(float value)
    {
        Mathf.Clamp(value, 0f, 1f);
        // fillAmount is the shown fraction of the bar, so 0.25 fills a quarter of it;
        // GetExpBarFillAmount reads back the value stored here.
        expBar.GetComponent<Image>().fillAmount = value;
    }

    internal float GetExpBarFillAmount()
    {
        return expBar.GetComponent<Image>().fillAmount;
    }

    private void OnClickBombBtn()
    {
        dispatcher.Dispatch(Event_Click_BombBtn);
    }

    private void OnClickRandomBallBtn()
    {
        dispatcher.Dispatch(Event_Click_RandomBallBtn);
    }

    private void OnClickTurnBtn()
    {
        dispatcher.Dispatch(Event_Click_TurnBtn);
    }

    /// <summary>
    /// The button hides itself right after the click is dispatched, and the check event then lets
    /// listeners work out when ShowRedGiftAdBtn should bring it back.
    /// </summary>
    private void OnClickRedGiftAdBtn()
    {
        dispatcher.Dispatch(Event_OnClickRedGiftAdBtn);
        armaturehongbao.SetActive(false);
        dispatcher.Dispatch(Event_CheckRedGiftAdBtnShowTime);
    }

    /// <summary>
    /// Swaps two button sets: with isShow true the hand hint, lower-left withdrawal, turn and
    /// unlock-all buttons show while random-ball, bomb and upper-left withdrawal hide; false
    /// inverts each. On iPhone with isIosShowRedGift off, only the hand, random-ball and bomb
    /// buttons change, so the reward buttons stay as Init left them.
    /// </summary>
    internal void ShowTipsUI(bool isShow)
    {
        handImg.SetActive(isShow);
        if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (GameSignalManager.getInstance().isIosShowRedGift)
            {
                redGiftBtn.SetActive(isShow);
            }
        }
        else
        {
            redGiftBtn.SetActive(isShow);
        }
        // On iOS with rewards off the turn button stays hidden, as Init left it.
        if (UnityEngine.Application.platform != RuntimePlatform.IPhonePlayer || GameSignalManager.getInstance().isIosShowRedGift)
        {
            turnBtn.SetActive(isShow);
        }

        randomBallBtn.SetActive(!isShow);
        bombBtn.SetActive(!isShow);
        if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (GameSignalManager.getInstance().isIosShowRedGift)
            {
                redGiftIconBtn.SetActive(!isShow);
                fullLevelIconBtn.SetActive(isShow);//新手引导阶段显示解锁全部
            }
        }
        else
        {
            redGiftIconBtn.SetActive(!isShow);
            fullLevelIconBtn.SetActive(isShow);//新手引导阶段显示解锁全部
        }
    }

    /// <summary>
    /// A positive count shows the count badge as X plus the number, so 3 gives X3, and hides the ad
    /// badge; zero or a negative count hides the count badge and shows the ad badge instead.
    /// </summary>
    internal void ResetBombData(int num)
    {
        if (num > 0)
        {
            bombBtn.transform.Find("BombBtnTipsBg").gameObject.SetActive(true);
            bombBtn.transform.Find("BombBtnTipsAd").gameObject.SetActive(false);
            bombBtn.transform.Find("BombBtnTipsBg").Find("BombBtnTipsText").GetComponent<Text>().text = "X" + num.ToString();
        }
        else {
            bombBtn.transform.Find("BombBtnTipsBg").gameObject.SetActive(false);
            bombBtn.transform.Find("BombBtnTipsAd").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same badge rule as ResetBombData, applied to the random-ball button's own child nodes.
    /// </summary>
    internal void ResetRandomBallData(int num)
    {
        if (num > 0)
        {
            randomBallBtn.transform.Find("RandomBallTipsBg").gameObject.SetActive(true);
            randomBallBtn.transform.Find("RandomBallTipsAd").gameObject.SetActive(false);
            randomBallBtn.transform.Find("RandomBallTipsBg").Find("RandomBallTipsText").GetComponent<Text>().text = "X" + num.ToString();
        }
        else {
            randomBallBtn.transform.Find("RandomBallTipsBg").gameObject.SetActive(false);
            randomBallBtn.transform.Find("RandomBallTipsAd").gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// A true value is ignored while the button is already active, so repeated calls neither move
    /// it nor restart its animations; false hides it in every case.
    /// </summary>
    internal void ShowRedGiftAdBtn(bool value)
    {
        if (value)
        {
            if (!armaturehongbao.activeSelf)
            {
                // Flipping first makes each fresh appearance use the other spot from last time:
                // down at y -588 with the RedGiftIconPath clip, or up at y -250 with
                // RedGiftIconUpPath.
                isRedPosDown = !isRedPosDown;
                Vector3 newPos = armaturehongbao.transform.parent.localPosition;
                if (isRedPosDown)
                {
                    newPos.y = -588;//每次显示交换来显示
                    armaturehongbao.GetComponent<Animation>().clip = armaturehongbao.GetComponent<Animation>().GetClip("RedGiftIconPath");
                }
                else {
                    newPos.y = -250;
                    armaturehongbao.GetComponent<Animation>().clip = armaturehongbao.GetComponent<Animation>().GetClip("RedGiftIconUpPath");
                }
                // Moves the parent container, not the button itself, so the whole HongBaoCon group
                // shifts.
                armaturehongbao.transform.parent.localPosition = newPos;

                // On iPhone with isIosShowRedGift off the button stays inactive, while the flip
                // and position change above still take effect.
                if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    if (GameSignalManager.getInstance().isIosShowRedGift)
                    {
                        armaturehongbao.SetActive(true);
                    }
                }
                else
                {
                    armaturehongbao.SetActive(true);
                }
                // Starts both the DragonBones armature animation on the child Armaturehongbao and
                // the Unity Animation clip picked above.
                armaturehongbao.transform.Find("Armaturehongbao").GetComponent<UnityArmatureComponent>().armature.animation.Play("newAnimation", -1);
                armaturehongbao.GetComponent<Animation>().Play();//因为有闪光效果播放
            }
        }
        else
        {
            armaturehongbao.SetActive(false);
        }
    }

    private void OnClickToCashUI()
    {
        dispatcher.Dispatch(Event_OnClickToCashUI);
    }

    /// <summary>
    /// Reactivates both money labels if hidden and writes the same wallet balance to each;
    /// model.wallet and its inner wallet are dereferenced with no null check, so both must exist
    /// here.
    /// </summary>
    internal void ResetMoneyText(Model model)
    {
        if (!redGiftLeftUpMoneyText.activeSelf) {
            redGiftLeftUpMoneyText.SetActive(true);
        }
        if (!redGiftLeftDownMoneyText.activeSelf)
        {
            redGiftLeftDownMoneyText.SetActive(true);
        }
        redGiftLeftUpMoneyText.GetComponent<Text>().text = model.wallet.wallet.balance.ToString();
        redGiftLeftDownMoneyText.GetComponent<Text>().text = model.wallet.wallet.balance.ToString();
    }

    /// <summary>
    /// Shrinks long numbers to fit: up to 3 characters keep scale 1, 4 give 0.9, 5 give 0.7 and 6
    /// or more give 0.6, with z kept at 1. For level 12345 both texts, 12345 and 12346, end at 0.7.
    /// </summary>
    private void ChangeLevelScale(string str, GameObject obj) {
        if (str.Length <= 3)
        {
            obj.transform.localScale = new Vector3(1, 1, 1);
            return;
        }
        if (str.Length == 4)
        {
            obj.transform.localScale = new Vector3(0.9f, 0.9f, 1);
            return;
        }
        if (str.Length == 5)
        {
            obj.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            return;
        }
        obj.transform.localScale = new Vector3(0.6f, 0.6f, 1);
    }

    private void OnClickFullLevelIconBtn()
    {
        dispatcher.Dispatch(Event_OnClickFullLevelIconBtn);
    }


    internal void ShowKeyBoxIcon(bool visible)
    {
        showKeyBoxIcon.gameObject.SetActive(visible);
    }

    /// <summary>
    /// Uses the random-ball button's active state to tell which ShowTipsUI mode is current: when it
    /// is hidden (tips mode) the lower-left withdrawal and unlock-all buttons show and the
    /// upper-left one hides, otherwise the reverse. Does nothing off iPhone or while the flag is
    /// off.
    /// </summary>
    internal void Open_IosRedGift()
    {
        if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (GameSignalManager.getInstance().isIosShowRedGift)
            {
                redGiftBtn.SetActive(!randomBallBtn.activeSelf);
                redGiftIconBtn.SetActive(randomBallBtn.activeSelf);
                fullLevelIconBtn.SetActive(!randomBallBtn.activeSelf);
            }
        }
    }
}
