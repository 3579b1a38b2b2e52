/*
 * Scene test harness for game definitions and related services. Start pulls GameDefManager,
 * GSLogReportTests and the context dispatcher from the Strange IoC container through
 * StrangeIocUtils, and hooks the mission test to an optional generated button and an optional
 * existing one. OnGUI draws a column of immediate-mode buttons, each running one check: definition
 * lookups, ad events, setting changes, i18n and BeanUtils copies. Results are logged or
 * dispatched.
 */
using System.Text;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.UI;

public class GameDefManagerTest : MonoBehaviour
{
    /// <summary>
    /// Optional; when set, Start creates a labelled TestMission button under it that runs
    /// TestGetMissionStartBall.
    /// </summary>
    public GameObject Canvas;
    /// <summary>
    /// Optional existing button that gets the same mission-test click handler.
    /// </summary>
    public Button TestMissionButton;

    /// <summary>
    /// Not injected; Start fills this and the dispatcher from the IoC container.
    /// </summary>
    private GameDefManager gameDefManager;

    private IEventDispatcher eventDispatcher;

    public GSLogReportTests GSLogReportTests { get; set; }

    // Start is called before the first frame update
    public void Start()
    {
        var camera = GameObject.FindWithTag("MainCamera");
        gameDefManager = StrangeIocUtils.GetInstance<GameDefManager>();
        GSLogReportTests = StrangeIocUtils.GetInstance<GSLogReportTests>();
        // Resolved by the CONTEXT_DISPATCHER key, the same named binding the GM command classes
        // receive through [Inject].
        eventDispatcher = StrangeIocUtils.GetInstance<IEventDispatcher>(ContextKeys.CONTEXT_DISPATCHER);

        if (Canvas != null)
        {
            // The label is looked up by the child name "Text", so the created button gets that
            // child.
            var buttonObject = new GameObject("TestMissionButton",
                typeof(Button),typeof(RectTransform),
                typeof(Image));
            buttonObject.GetComponent<RectTransform>().transform.localScale = new Vector3(1, 1, 1);
            buttonObject.transform.localScale = new Vector3(1, 1, 1);
            // SetParent keeps world position, rotation and scale by default, so the local scale
            // just set can be recomputed against the canvas.
            buttonObject.transform.SetParent(Canvas.transform);
            new GameObject("Text", typeof(RectTransform), typeof(Text)).transform.SetParent(buttonObject.transform);

            Button button = buttonObject.GetComponent<Button>();
            button.transform.Find("Text").GetComponent<Text>().text = "TestMission";
            button.onClick.AddListener(TestGetMissionStartBall);
        }

        if (TestMissionButton != null)
        {
            TestMissionButton.onClick.AddListener(TestGetMissionStartBall);
        }
    }

    private void OnGUI()
    {
        // startY grows by moveY before each button is drawn, so the first button sits at
        // (100,160), the next at (100,220), and so on 60 pixels apart. moveX is 0, so every button
        // shares x=100.
        int startX = 100;
        int startY = 100;
        int moveX = 0;
        int moveY = 60;
        int width = 150;
        int height = 50;

        if (GUI.Button(new Rect(startX += moveX, startY += moveY, width, height), "关卡-获取球尺寸"))
        {
            TestGetMissionStartBall();
        }

        if (GUI.Button(new Rect(startX += moveX, startY += moveY, width, height), "玩家等级"))
        {
            TestPlayerLevel();
        }

        if (GUI.Button(new Rect(startX += moveX, startY += moveY, width, height), "商店"))
        {
            TestShop();
        }
        
        if (GUI.Button(new Rect(startX += moveX, startY += moveY, width, height), "Test Ads Event"))
        {
            GSLogReportTests.TestAds();
        }
        
        if (GUI.Button(new Rect(startX += moveX, startY += moveY, width, height), "Show Ads"))
        {
            // The last argument names the callback, and it matches the onAdRewared method below,
            // spelling included.
            ToponAdManager.Instance.ShowVideo(EventSource.ShopBuy,gameObject,"onAdRewared");
        }

        if (GUI.Button(new Rect(startX += moveX, startY += moveY, width, height), "设置-获取选项列表"))
        {
            eventDispatcher.Dispatch("Setting_GetItemValues");
        }

        if (GUI.Button(new Rect(startX += moveX, startY += moveY, width, height), "设置-local-zhcn"))
        {
            // The payload is an object array holding the setting type followed by the new value,
            // here a Locale constant.
            eventDispatcher.Dispatch("Setting_SetItemValueReq",
                new object[] {SettingItemType.SettingLocale, Locale.SIMPLIFIED_CHINESE});
        }

        if (GUI.Button(new Rect(startX += moveX, startY += moveY, width, height), "设置-local-en"))
        {
            eventDispatcher.Dispatch("Setting_SetItemValueReq",
                new object[] {SettingItemType.SettingLocale, Locale.ENGLISH});
        }

        if (GUI.Button(new Rect(startX += moveX, startY += moveY, width, height), "设置-sound"))
        {
            // Music and effect volumes get separate random values between 0 and 1, sent as
            // doubles.
            eventDispatcher.Dispatch("Setting_SetItemValueReq",
                new object[] {SettingItemType.SoundMusic, (double) Random.Range(0.0f, 1.0f)});
            eventDispatcher.Dispatch("Setting_SetItemValueReq",
                new object[] {SettingItemType.SoundEffect, (double) Random.Range(0.0f, 1.0f)});
        }

        if (GUI.Button(new Rect(startX += moveX, startY += moveY, width, height), "I18n"))
        {
            MessageSourceAccessor messageSourceAccessor = StrangeIocUtils.GetInstance<MessageSourceAccessor>();
            // Two keys times three locales give six log lines. The locale is set on each pass and
            // not restored, so ENGLISH, the last one set, stays in effect afterwards.
            var locales = new[] {Locale.SIMPLIFIED_CHINESE, Locale.TRADITIONAL_CHINESE, Locale.ENGLISH};
            var texts = new[] {R.strings.common_collect, R.strings.common_collect_ad};

            foreach (var text in texts)
            {
                foreach (var locale in locales)
                {
                    LocaleContextHolder.SetLocale(locale);
                    var msg = messageSourceAccessor.GetMessage(text);
                    Debug.Log(string.Format("[i18n] {0} -- {1} -- {2}", locale, text, msg));
                }
            }
        }

        if (GUI.Button(new Rect(startX += moveX, startY += moveY, width, height), "BeanUtils"))
        {
            // Copies a raw mission definition with id 66 and goalBallId 88 into a MissionDef, so
            // the log shows which values carried over.
            RawDefMission rawDefMission = new RawDefMission();
            rawDefMission.id = 66;
            rawDefMission.goalBallId = 88;
            MissionDef missionDef = new MissionDef();
            BeanUtils.CopyProperties(rawDefMission, missionDef);

            Debug.Log("[TEST] BeanUtils" + missionDef);
        }

        if (GUI.Button(new Rect(startX += moveX, startY += moveY, width, height), "BeanUtils2"))
        {
            // The same copy check, with a LitJson object holding only id 1 as the source.
            LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject("{\"id\":1}");
            MissionDef missionDef = new MissionDef();
            BeanUtils.CopyProperties(jsonData, missionDef);

            Debug.Log("[TEST] BeanUtils2" + missionDef);
        }
    }

    void onAdRewared()
    {
        Debug.Log("[TEST] onAdRewared");
    }

    private void TestGetMissionStartBall()
    {
        // The int overload of Random.Range excludes the maximum, so missionId falls in 1..19.
        int missionId = Random.Range(1, 20);
        MissionDef missionDef = gameDefManager.GetMissionDef(missionId);

        // Builds its own weighted pick from the mission's StartBalls to log beside
        // RandomMissionStartBall. They are separate random draws, so startBall1 and startBall2 can
        // differ in the same run.
        IntWeightGroupRandom<int> ballIdWeightGroupRandom = new IntWeightGroupRandom<int>();
        foreach (MissionStartBall missionStartBall in missionDef.StartBalls)
        {
            ballIdWeightGroupRandom.AddItem(missionStartBall.Weight, missionStartBall.BallId);
        }

        int startBall1 = ballIdWeightGroupRandom.Next();
        int startBall2 = gameDefManager.RandomMissionStartBall(missionId);

        StringBuilder sBuilder = new StringBuilder();
        sBuilder.Append(string.Format("missionId = {0}", missionId));
        sBuilder.Append(string.Format("\n\tmissionDef = {0}", missionDef));
        sBuilder.Append(string.Format("\n\tstartBall1 = {0}, startBall2 = {1}", startBall1, startBall2));
        // Logs the size ratio for ball ids 1 to 19.
        for (int ballId = 1; ballId < 20; ballId++)
        {
            float sizeRatio = missionDef.GetBallSizeRatio(ballId);
            sBuilder.Append(string.Format("\n\tballId = {0}, sizeRatio = {1}", ballId, sizeRatio));
        }

        Debug.Log(sBuilder);
    }

    private void TestShop()
    {
        StringBuilder sBuilder = new StringBuilder();
        sBuilder.Append(string.Format("\nGetShopItemDefById = {0}, ", gameDefManager.GetShopItemDefById(1001)));
        sBuilder.Append(string.Format("\nGetShopPriceDefByTypeAndBuy = {0}, ",
            gameDefManager.GetShopPriceDefByTypeAndBuy(1, 3)));
        sBuilder.Append(string.Format("\nGetSkinDefById = {0}, ", gameDefManager.GetSkinDefById(1003)));

        Debug.Log(sBuilder);
    }

    private void TestPlayerLevel()
    {
        // The levels run from -100 to 1000, so the log also covers lookups below and far above the
        // usual range.
        int[] testLevels = {-100, 1, 10, 100, 1000};
        StringBuilder sBuilder = new StringBuilder();
        for (int i = 0; i < testLevels.Length; i++)
        {
            int level = testLevels[i];
            PlayerLevelDef lDef = gameDefManager.GetPlayerLevelDef(level);
            sBuilder.Append(string.Format("\n\tlevel = {0}, levelDef = {1}", level, lDef));
        }

        Debug.Log(sBuilder);
    }
}
