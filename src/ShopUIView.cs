/*
 * 商店界面的视图
 */
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop screen view: it builds the ball and background skin grids, switches between the two tabs,
/// shows the chosen skin in a preview area and runs the random-pick highlight after a purchase.
/// User actions are only sent out as the string events below on the injected dispatcher and are not
/// handled here.
/// </summary>
public class ShopUIView : View
{
    //当前随机类型
    public string curRandomType = "";

    [Inject] public GameOptions GameOptions { get; set; }
    /// <summary>
    /// Listeners match on the string values. Event_InitBallContent's value differs from its
    /// constant name, so refer to the constant rather than retyping the string.
    /// </summary>
    internal const string Event_CloseShopUI = "CloseShopUI";
    internal const string Event_OnClickBallsBtn = "OnClickBallsBtn";
    internal const string Event_OnClickBackgroundBtn = "OnClickBackgroundBtn";

    internal const string Event_InitBallContent = "Event_BallContent";
    internal const string Event_InitBgContent = "Event_InitBgContent";

    internal const string Event_OnClickBuyBtn = "Event_OnClickBuyBtn";
    internal const string Event_OnClickADBtn = "Event_OnClickADBtn";

    internal const string Event_UpdatePriceLabel = "Event_UpdatePriceLabel";

    internal const string Event_BuySucc = "Event_BuySucc";

    internal const string Event_ChangeShopShowImg = "Event_ChangeShopShowImg";



    //随机最大次数
    private int randomMaxTimes = 1;

    //关闭
    private GameObject closeBtn;

    //球标签按钮
    private GameObject ballsLabelBtn;

    //背景标签按钮
    private GameObject backgroundLabelBtn;

    //球滚动条
    private GameObject ballsScroll;

    //背景滚动条
    private GameObject backgroundScroll;

    //球数据的父容器
    private GameObject ballsContent;

    //背景数据的父容器
    private GameObject bgContent;

    //球展示父容器
    private GameObject ballShowCon;

    //背景展示父容器
    private GameObject bgShowCon;

    //数据条目
    private GameObject valueItem;

    //购买按钮
    private GameObject buyButton;

    //广告按钮
    private GameObject adButton;

    //内容高度
    private float contentSize_Y = 190;

    //内容间距
    private float contentSpacing_Y = 10f;

    //是否是首次展示的球色系列
    private bool isCanFirstInitBallColor = true;

    //选中文字颜色
    private Color choiceColor;

    //未选中文字颜色
    private Color noChoiceColor;

    //选中精灵
    private Sprite choiceSprite;

    //未选中精灵
    private Sprite noChoiceSprite;

    //所选择的按钮对象
    private List<GameObject> lastChoiceLabelBtn;

    //产生随机道具用的列表
    private List<GameObject> randomList;
    
    //当前随机数
    private int curRandomNum;
    //当前随机次数
    private int randomTimes;
    //购买成功时随机数
    private int buySuccRandomNum;

    [Inject] public IEventDispatcher dispatcher { get; set; }

    /// <summary>
    /// Must run before ShowVisible or any other member. It fills every GameObject field by path
    /// below this object and loads the sprites and the item prefab; a renamed node makes Find
    /// return null and the chained call throw. The five Buttons are created here with AddComponent,
    /// and ChangeEnable and UpdateBuyPriceBtn later reach them through GetComponent&lt;Button&gt;.
    /// </summary>
    internal void Init()
    {
        // Empty until the first tab update; after that it holds exactly one entry, the selected
        // tab button.
        lastChoiceLabelBtn = new List<GameObject>();
        ColorUtility.TryParseHtmlString("#FFFFFF", out choiceColor);
        ColorUtility.TryParseHtmlString("#FFFFFF", out noChoiceColor);
        choiceSprite = Util.GetSpritePrefabs("ShopUI_Bg2", "MyImg/UI/ShopUI/ShopUI_Bg2");
        noChoiceSprite = Util.GetSpritePrefabs("ShopUI_Bg3", "MyImg/UI/ShopUI/ShopUI_Bg3");
        valueItem = Util.GetObjPrefabs("ShopSkinItem", "MyPrefabs/Shop/ShopSkinItem");
        //关闭
        closeBtn = gameObject.transform.Find("ScreenAdaption_ShopUI_LeftUp").Find("CloseShopBtn").gameObject;
        //球标签按钮
        ballsLabelBtn = gameObject.transform.Find("ScreenAdaption_ShopUI_Down").Find("BallsSkinBtn").gameObject;
        //背景标签按钮
        backgroundLabelBtn = gameObject.transform.Find("ScreenAdaption_ShopUI_Down").Find("BgSkinBtn").gameObject;
        //球滚动条
        ballsScroll = gameObject.transform.Find("ScreenAdaption_ShopUI_Down").Find("BallsScroll").gameObject;

        ballsContent = ballsScroll.transform.Find("Scroll View").Find("Viewport").Find("Content").gameObject;

        //背景滚动条
        backgroundScroll = gameObject.transform.Find("ScreenAdaption_ShopUI_Down").Find("BackgroundScroll").gameObject;

        bgContent = backgroundScroll.transform.Find("Scroll View").Find("Viewport").Find("Content").gameObject;

        //球的展示
        ballShowCon = gameObject.transform.Find("ScreenAdaption_ShopUI_Up").Find("UpShowCon").Find("BallShow").gameObject;
        //背景的展示
        bgShowCon = gameObject.transform.Find("ScreenAdaption_ShopUI_Up").Find("UpShowCon").Find("BgShow").gameObject;

        buyButton = gameObject.transform.Find("ScreenAdaption_ShopUI_Down").Find("LeftShowMoney").gameObject;
        adButton = gameObject.transform.Find("ScreenAdaption_ShopUI_Down").Find("RightShowMoney").gameObject;

        closeBtn.AddComponent<Button>().onClick.AddListener(OnClose);
        ballsLabelBtn.AddComponent<Button>().onClick.AddListener(OnClickBallsLabelBtn);
        backgroundLabelBtn.AddComponent<Button>().onClick.AddListener(OnClickBackgroundLabelBtn);
        buyButton.AddComponent<Button>().onClick.AddListener(OnClickBuyBtn);
        adButton.AddComponent<Button>().onClick.AddListener(OnClickADBtn);
        LabelBtnPosAdaptation(ballsLabelBtn);
        LabelBtnPosAdaptation(backgroundLabelBtn);
        // The label is written once here, so a later change to ShopAdBtnGetCoin only shows after
        // Init runs again.
        adButton.transform.Find("ShowMoneyText").GetComponent<Text>().text = "+" + GameOptions.ShopAdBtnGetCoin;
    }

    /// <summary>
    /// Both showing and hiding go through UpdateBallsLabel, so the shop reopens on the balls tab
    /// and any pending random-pick step is cancelled. The preview balls are textured only on the
    /// first show.
    /// </summary>
    public override void ShowVisible(bool visible)
    {
        base.ShowVisible(visible);

        if (visible)
        {
            if (isCanFirstInitBallColor)
            {
                isCanFirstInitBallColor = false;
                InitBallColor();
            }

        }
        UpdateBallsLabel();

        if (!visible)
        {
            ToponAdManager.Instance.reshowBannerAd();
        }
    }

    //初始化球的颜色
    private void InitBallColor()
    {
        // Child i uses index i of the game view's skin and colour arrays, and ball definition i+1
        // picks the mesh texture. For example, child 0 reads ballSkins[0] and ballColors[0], and
        // if definition 1 has meshImg 3 it reads ballColorMeshSkins[2]. Each preview ball needs
        // two materials, and the arrays need at least one entry per child.
        for (int i = 0; i < ballShowCon.transform.childCount; i++)
        {
            GameObject tempBall = ballShowCon.transform.GetChild(i).Find("Ball_Gem_0").gameObject;
            int currentid = i + 1;

            // The game view is looked up by tag on every access, so an object tagged
            // ScriptsController with a GameMediator must exist in the scene.
            tempBall.GetComponent<MeshRenderer>().materials[1].mainTexture = GameObject.FindGameObjectWithTag("ScriptsController").GetComponent<GameMediator>().view.ballSkins[currentid-1];
            Color tempColor = GameObject.FindGameObjectWithTag("ScriptsController").GetComponent<GameMediator>().view.ballColors[currentid-1];
            tempBall.GetComponent<MeshRenderer>().materials[0].SetColor("_Color", tempColor);
            int ballColorId = GameDefManager.INSTANCE.GetBallDef(currentid).meshImg;
            tempBall.GetComponent<MeshRenderer>().materials[0].mainTexture = GameObject.FindGameObjectWithTag("ScriptsController").GetComponent<GameMediator>().view.ballColorMeshSkins[ballColorId-1];
        }
    }

    //适配球和背景标题按钮位置
    private void LabelBtnPosAdaptation(GameObject btn)
    {
        float temp_localXScale;
        // Compares the screen with a 750x1334 design size. On a relatively taller screen such as
        // 1080x2340 (1.44 against about 1.754), the extra scale is 1.754 / 1.44 ≈ 1.218, and the
        // upper area moves down by 3.5% of the height, about 82 units. Otherwise the scale stays
        // 1.
        if (Screen.width / 750.0f < Screen.height / 1334.0f)
        {
            temp_localXScale = (Screen.height / 1334.0f) / (Screen.width / 750.0f);
            GameObject obj = gameObject.transform.Find("ScreenAdaption_ShopUI_Up").gameObject;
            Vector3 tempPos1 = obj.transform.localPosition;
            tempPos1.y -= Screen.height * 0.035f;
            obj.transform.localPosition = tempPos1;
        }
        else
        {
            temp_localXScale = 1;
        }
        Vector3 tempPos = btn.transform.localPosition;
        // Shifts the button left by half the extra width. With PlanScreenWidth 750 and
        // ScreenXScale times the scale equal to 1.2, it moves 750 × 0.2 / 2 = 75 units; a product
        // of exactly 1 leaves it where it is.
        tempPos.x = tempPos.x - ScreenManager.Instance.PlanScreenWidth * (ScreenManager.Instance.ScreenXScale * temp_localXScale - 1) / 2;
        btn.transform.localPosition = tempPos;
    }

    /// <summary>
    /// The click handlers only dispatch; the work is done by whatever listens for these events.
    /// </summary>
    private void OnClose()
    {
        dispatcher.Dispatch(Event_CloseShopUI);
    }

    private void OnClickBallsLabelBtn()
    {
        dispatcher.Dispatch(Event_OnClickBallsBtn);
    }

    private void OnClickBackgroundLabelBtn()
    {
        dispatcher.Dispatch(Event_OnClickBackgroundBtn);
    }

    /// <summary>
    /// Selects the balls tab. It asks listeners for the ball price, requests the item list only
    /// while the grid is empty, swaps tab visuals only when the other tab was selected, and finally
    /// refreshes every item's state.
    /// </summary>
    internal void UpdateBallsLabel()
    {
        // CancelInvoke stops every pending Invoke on this component, including a scheduled
        // StartRandomEffect step.
        CancelInvoke();
        dispatcher.Dispatch(Event_UpdatePriceLabel, "ball");
        if (ballsContent.transform.childCount == 0)
        {
            dispatcher.Dispatch(Event_InitBallContent);
        }

        // On the first call the tab is recorded as selected without touching any visuals, so the
        // swap below is skipped and the prefab's initial look stays.
        if (lastChoiceLabelBtn.Count == 0)
        {
            lastChoiceLabelBtn.Add(ballsLabelBtn);
        }

        if (lastChoiceLabelBtn[0] != ballsLabelBtn)
        {
            lastChoiceLabelBtn[0].transform.Find("BtnBg").gameObject.GetComponent<Image>().color = noChoiceColor;
            ballsLabelBtn.transform.Find("BtnBg").gameObject.GetComponent<Image>().color = choiceColor;
            lastChoiceLabelBtn[0].transform.Find("BtnBg").gameObject.GetComponent<Image>().sprite = noChoiceSprite;
            ballsLabelBtn.transform.Find("BtnBg").gameObject.GetComponent<Image>().sprite = choiceSprite;
            ResetShowBallsImg();
            ballsScroll.SetActive(true);
            backgroundScroll.SetActive(false);
            // RemoveAt followed by Add keeps the list at a single entry, the current tab.
            lastChoiceLabelBtn.RemoveAt(0);
            lastChoiceLabelBtn.Add(ballsLabelBtn);
        }
        ResetBallState();
    }

    /// <summary>
    /// Mirror of UpdateBallsLabel for the background tab, with "bg" as the price type and the two
    /// scroll views switched the other way.
    /// </summary>
    internal void UpdateBackgroundLabel()
    {
        CancelInvoke();
        dispatcher.Dispatch(Event_UpdatePriceLabel, "bg");
        if (bgContent.transform.childCount == 0)
        {
            dispatcher.Dispatch(Event_InitBgContent);
        }

        if (lastChoiceLabelBtn.Count == 0)
        {
            lastChoiceLabelBtn.Add(backgroundLabelBtn);
        }

        if (lastChoiceLabelBtn[0] != backgroundLabelBtn)
        {
            lastChoiceLabelBtn[0].transform.Find("BtnBg").gameObject.GetComponent<Image>().color = noChoiceColor;
            backgroundLabelBtn.transform.Find("BtnBg").gameObject.GetComponent<Image>().color = choiceColor;
            lastChoiceLabelBtn[0].transform.Find("BtnBg").gameObject.GetComponent<Image>().sprite = noChoiceSprite;
            backgroundLabelBtn.transform.Find("BtnBg").gameObject.GetComponent<Image>().sprite = choiceSprite;
            ResetShowBackgroundImg();
            ballsScroll.SetActive(false);
            backgroundScroll.SetActive(true);
            lastChoiceLabelBtn.RemoveAt(0);
            lastChoiceLabelBtn.Add(backgroundLabelBtn);
        }
        ResetBgState();
    }

    private void ResetShowBallsImg()
    {
    }
    private void ResetShowBackgroundImg()
    {
    }

    /// <summary>
    /// Pushes every preview ball through its Rigidbody. The integer Random.Range excludes its
    /// maximum, so x falls in -350..349 and y in 200..349, always upward and with no depth force.
    /// </summary>
    internal void ShopShowShock()
    {
        Debug.Log("施加一个力");

        for (int i = 0; i < ballShowCon.transform.childCount; i++)
        {
            ballShowCon.transform.GetChild(i).transform.Find("Ball_Gem_0").gameObject.GetComponent<Rigidbody>().AddForce(Random.Range(-350, 350), Random.Range(200, 350), 0);
        }
    }

    /// <summary>
    /// Creates one item per purchasable ball skin and lets its ShopItem draw its starting state.
    /// Items are appended without clearing the grid, which is why UpdateBallsLabel asks for this
    /// only when the grid is empty. The grid holds three items per row, so up to six fit without
    /// scrolling.
    /// </summary>
    internal void InitBallContent(SkinData skindata)
    {
        for (int i = 0; i < skindata.buyBallSkinArr.Count; i++)
        {
            GameObject instalValue = Instantiate(valueItem);
            instalValue.transform.SetParent(ballsContent.transform);
            instalValue.transform.localPosition = Vector3.one;
            instalValue.transform.localScale = Vector3.one;

            instalValue.AddComponent<ShopItem>().SetBallData(skindata.buyBallSkinArr[i]);
            instalValue.GetComponent<ShopItem>().RestState();
        }

        if (skindata.buyBallSkinArr.Count <= 6)
        {
            ballsScroll.transform.Find("Scroll View").GetComponent<ScrollRect>().vertical = false;
        }
        else
        {
            ballsScroll.transform.Find("Scroll View").GetComponent<ScrollRect>().vertical = true;
            int line = Mathf.CeilToInt(skindata.buyBallSkinArr.Count / 3.0f);
            // The height counts the rows and the gaps between them: 7 items give ceil(7 / 3) = 3
            // rows and 3 × 190 + 2 × 10 = 590.
            float size_y = (line * contentSize_Y) + ((line - 1) * contentSpacing_Y);
            ballsContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, size_y);
        }

    }
    /// <summary>
    /// Same creation and layout rules as InitBallContent, applied to background skins.
    /// </summary>
    internal void InitBgContent(SkinData skindata)
    {
        for (int i = 0; i < skindata.buyBgSkinArr.Count; i++)
        {
            GameObject instalValue = Instantiate(valueItem);
            instalValue.transform.SetParent(bgContent.transform);
            instalValue.transform.localPosition = Vector3.one;
            instalValue.transform.localScale = Vector3.one;

            instalValue.AddComponent<ShopItem>().SetBgData(skindata.buyBgSkinArr[i]);
            instalValue.GetComponent<ShopItem>().RestState();
        }

        if (skindata.buyBgSkinArr.Count <= 6)
        {
            backgroundScroll.transform.Find("Scroll View").GetComponent<ScrollRect>().vertical = false;
        }
        else
        {
            backgroundScroll.transform.Find("Scroll View").GetComponent<ScrollRect>().vertical = true;
            int line = Mathf.CeilToInt(skindata.buyBgSkinArr.Count / 3.0f);
            float size_y = (line * contentSize_Y) + ((line - 1) * contentSpacing_Y);
            bgContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, size_y);
        }

    }

    /// <summary>
    /// Every grid child must carry a ShopItem, which InitBallContent and InitBgContent add.
    /// </summary>
    private void ResetBallState()
    {
        for (int i = 0; i < ballsContent.transform.childCount; i++)
        {
            ballsContent.transform.GetChild(i).GetComponent<ShopItem>().RestState();
        }
    }
    private void ResetBgState()
    {
        for (int i = 0; i < bgContent.transform.childCount; i++)
        {
            bgContent.transform.GetChild(i).GetComponent<ShopItem>().RestState();
        }
    }

    private void OnClickBuyBtn()
    {
        dispatcher.Dispatch(Event_OnClickBuyBtn);
    }

    private void OnClickADBtn()
    {
        dispatcher.Dispatch(Event_OnClickADBtn);
    }

    /// <summary>
    /// A price of "-1" hides the buy button and centres the ad button at x 0. Any other value shows
    /// the buy button with that text and moves the ad button to x 149. When isCanBuy is false it
    /// also dims the price background to 0.3 alpha and disables the Button, so the click never
    /// dispatches.
    /// </summary>
    internal void UpdateBuyPriceBtn(string price, bool isCanBuy)
    {
        if (price == "-1")
        {
            buyButton.SetActive(false);
            adButton.transform.localPosition = new Vector3(0, adButton.transform.localPosition.y, adButton.transform.localPosition.z);
        }
        else
        {
            buyButton.SetActive(true);
            adButton.transform.localPosition = new Vector3(149, adButton.transform.localPosition.y, adButton.transform.localPosition.z);
            buyButton.transform.Find("ShowMoneyText").GetComponent<Text>().text = price;
            GameObject bgObj = buyButton.transform.Find("ShowMoneyBg").gameObject;
            Color tempColor = bgObj.GetComponent<Image>().color;

            if (isCanBuy)
            {
                tempColor.a = 1;
                buyButton.GetComponent<Button>().enabled = true;
            }
            else
            {
                tempColor.a = 0.3f;
                buyButton.GetComponent<Button>().enabled = false;
            }
            bgObj.GetComponent<Image>().color = tempColor;
        }


    }

    /// <summary>
    /// Runs a purchase's random pick. It collects the grid items of the given type whose lock info
    /// is false, picks the winner up front, dispatches Event_BuySucc with it and locks it, then
    /// animates a highlight that always ends on that winner. At least one such item must exist,
    /// since the winner is taken from that list.
    /// </summary>
    internal void RandomGetSkin(string type)
    {

        CancelInvoke();
        curRandomType = type;
        randomList = new List<GameObject>();
        if (type == "ball")
        {
            ResetBallState();

            for (int i = 0; i < ballsContent.transform.childCount; i++)
            {

                if (ballsContent.transform.GetChild(i).GetComponent<ShopItem>().GetLockInfo() == false)
                {
                    randomList.Add(ballsContent.transform.GetChild(i).gameObject);
                }
            }
        }
        else if (type == "bg")
        {
            ResetBgState();
            for (int i = 0; i < bgContent.transform.childCount; i++)
            {
                if (bgContent.transform.GetChild(i).GetComponent<ShopItem>().GetLockInfo() == false)
                {
                    randomList.Add(bgContent.transform.GetChild(i).gameObject);
                }
            }
        }

        // Buttons stay disabled for the whole pick; both the one-candidate return and the last
        // animation step enable them again.
        ChangeEnable(false);
        //取购买成功的随机物体
        buySuccRandomNum = Random.Range(0, randomList.Count);
        dispatcher.Dispatch(Event_BuySucc, randomList[buySuccRandomNum]);
        if (type == "ball")
        {
            CloseBallAllBorder();
        }
        else if (type == "bg")
        {
            CloseBgAllBorder();
        }
        // The winner's lock flag becomes true now, so it is no longer a candidate in the next
        // pick.
        randomList[buySuccRandomNum].GetComponent<ShopItem>().SetLockInfo(true);
        // With a single candidate there is nothing to cycle through, so the buttons are re-enabled
        // and the tab refreshed at once; the refresh disables a buy button the coins cannot pay.
        if (randomList.Count == 1)
        {
            ChangeEnable(true);
            if (type == "ball")
            {
                UpdateBallsLabel();
            }
            else if (type == "bg")
            {
                UpdateBackgroundLabel();
            }
            dispatcher.Dispatch(Event_ChangeShopShowImg, curRandomType);
            return;
        }
        randomTimes = 0;
        // The first highlight lands on a random candidate, possibly the winner already; later
        // steps follow every 0.4 seconds.
        curRandomNum = Random.Range(0, randomList.Count);
        randomList[curRandomNum].GetComponent<ShopItem>().ChangeBorder(true);
        Invoke("StartRandomEffect", 0.4f);
    }

    /// <summary>
    /// Each step moves the highlight to a different random candidate, and a repeated index retries
    /// at once. This ends only because the animation starts with at least two candidates. With
    /// randomMaxTimes 1, the step at count 0 moves and schedules the next. The step at count 1
    /// moves, then finishes at once through a nested call if it hit the winner, or else schedules
    /// one more. The step at count 2 forces the winner and finishes.
    /// </summary>
    private void StartRandomEffect()
    {
        int tempRandomNum = Random.Range(0, randomList.Count);

        if (tempRandomNum != curRandomNum)
        {
            randomList[curRandomNum].GetComponent<ShopItem>().ChangeBorder(false);
            curRandomNum = tempRandomNum;
            if (randomTimes > randomMaxTimes)//随机次数到达一定值后选中购买成功的物体
            {
                curRandomNum = buySuccRandomNum;
            }
            randomList[curRandomNum].GetComponent<ShopItem>().ChangeBorder(true);

            if (randomTimes >= randomMaxTimes)
            {
                if (randomTimes == randomMaxTimes)
                {
                    if (curRandomNum == buySuccRandomNum)//避免最后同一帧展示了两个图案
                    {
                        randomTimes++;
                        StartRandomEffect();
                    }
                    else
                    {
                        Invoke("StartRandomEffect", 0.4f);
                    }
                }
                else
                {
                    // Re-enabled before the tab refresh, which disables a buy button the coins
                    // cannot pay.
                    ChangeEnable(true);
                    if (curRandomType == "ball")
                    {
                        UpdateBallsLabel();
                    }
                    else if (curRandomType == "bg")
                    {
                        UpdateBackgroundLabel();
                    }
                    dispatcher.Dispatch(Event_ChangeShopShowImg, curRandomType);
                }
            }
            else
            {
                Invoke("StartRandomEffect", 0.4f);
            }
            // Raised after scheduling, so the next step reads the new count; on the nested-call
            // path it is raised both before and after that call.
            randomTimes++;
        }
        else
        {
            // The same index came up, so retry at once without counting a step.
            StartRandomEffect();
        }
    }

    /// <summary>
    /// Clears the border on every grid item, not only the candidates, so no highlight is left over
    /// from an earlier pick.
    /// </summary>
    private void CloseBallAllBorder()
    {
        for (int i = 0; i < ballsContent.transform.childCount; i++)
        {
            ballsContent.transform.GetChild(i).GetComponent<ShopItem>().ChangeBorder(false);
        }
    }

    private void CloseBgAllBorder()
    {
        for (int i = 0; i < bgContent.transform.childCount; i++)
        {
            bgContent.transform.GetChild(i).GetComponent<ShopItem>().ChangeBorder(false);
        }
    }
    internal string GetCurRandomType()
    {
        return curRandomType;
    }
    /// <summary>
    /// Returns the first ball item whose ShopItem ID equals id, or null when nothing matches or the
    /// grid is still empty.
    /// </summary>
    internal GameObject GetFirstLastBall(int id)
    {
        for (int i = 0; i < ballsContent.transform.childCount; i++)
        {
            if (ballsContent.transform.GetChild(i).GetComponent<ShopItem>().GetInfoID() == id)
            {
                return ballsContent.transform.GetChild(i).gameObject;
            }
        }
        return null;
    }
    /// <summary>
    /// Same lookup for the background grid.
    /// </summary>
    internal GameObject GetFirstLastBg(int id)
    {
        for (int i = 0; i < bgContent.transform.childCount; i++)
        {
            if (bgContent.transform.GetChild(i).GetComponent<ShopItem>().GetInfoID() == id)
            {
                return bgContent.transform.GetChild(i).gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Toggles the five fixed Buttons and the item Buttons of the grid named by curRandomType only.
    /// curRandomType must therefore be set before the call, as RandomGetSkin does. Each grid child
    /// needs a Button.
    /// </summary>
    private void ChangeEnable(bool value)
    {
        closeBtn.GetComponent<Button>().enabled = value;
        ballsLabelBtn.GetComponent<Button>().enabled = value;
        backgroundLabelBtn.GetComponent<Button>().enabled = value;
        buyButton.GetComponent<Button>().enabled = value;
        adButton.GetComponent<Button>().enabled = value;
        if (curRandomType == "ball")
        {
            for (int i = 0; i < ballsContent.transform.childCount; i++)
            {
                ballsContent.transform.GetChild(i).GetComponent<Button>().enabled = value;
            }
        }
        else if (curRandomType == "bg")
        {
            for (int i = 0; i < bgContent.transform.childCount; i++)
            {
                bgContent.transform.GetChild(i).GetComponent<Button>().enabled = value;
            }
        }
    }

    /// <summary>
    /// Sets the preview from the equipped ids. The first ball skin matching ballId gives a mesh
    /// named by its Image, and the first background matching bgId gives the sprite named Image plus
    /// "_show". An id with no match leaves that part of the preview unchanged.
    /// </summary>
    internal void InitShowImg(int ballId, int bgId, Model model)
    {

        for (int i = 0; i < model.skinData.buyBallSkinArr.Count; i++)
        {
            if (model.skinData.buyBallSkinArr[i].ID == ballId)
            {
                for (int j = 0; j < ballShowCon.transform.childCount; j++)
                {
                    GameObject mesh = ballShowCon.transform.GetChild(j).Find("Ball_Gem_0").gameObject;

                    string url = "Mesh/Mesh/" + model.skinData.buyBallSkinArr[i].SkinDef.Image;
                    Mesh tempMesh = Util.GetGameBallMesh(model.skinData.buyBallSkinArr[i].SkinDef.Image, url);
                    // The collider gets the same mesh as the renderer, so the pushes from
                    // ShopShowShock act on the shape that is drawn.
                    ballShowCon.transform.GetChild(j).transform.Find("Ball_Gem_0").GetComponent<MeshFilter>().mesh = tempMesh;
                    ballShowCon.transform.GetChild(j).transform.Find("Ball_Gem_0").GetComponent<MeshCollider>().sharedMesh = tempMesh;
                    Util.ChangeLightCircle(ballShowCon.transform.GetChild(j).transform.Find("Ball_Gem_0").gameObject, "");
                }

                break;
            }
        }
        for (int i = 0; i < model.skinData.buyBgSkinArr.Count; i++)
        {
            if (model.skinData.buyBgSkinArr[i].ID == bgId)
            {
                Sprite tempsprite = Util.GetSpritePrefabs(model.skinData.buyBgSkinArr[i].SkinDef.Image + "_show", "MyImg/UI/ShopUI/ShopShowBg/ShopShowConImg/" + model.skinData.buyBgSkinArr[i].SkinDef.Image + "_show");
                // BgShowImg is a sibling of the background show container and is reached through
                // its parent.
                bgShowCon.transform.parent.Find("BgShowImg").GetComponent<Image>().sprite = tempsprite;
                // SetNativeSize resizes the Image to the sprite's pixel size, so previews of
                // different sizes keep their proportions.
                bgShowCon.transform.parent.Find("BgShowImg").GetComponent<Image>().SetNativeSize();
                break;
            }
        }
    }

    //更改展示图片
    internal void ChangeShowImg(string type, GameObject obj, Model model)
    {
        // Uses the same loading rules as InitShowImg, but takes the name from the item's ShopItem.
        // A ball change ends with ShopShowShock on the colliders that were just given the new
        // mesh.
        if (type == "ball")
        {
            for (int j = 0; j < ballShowCon.transform.childCount; j++)
            {
                GameObject mesh = ballShowCon.transform.GetChild(j).Find("Ball_Gem_0").gameObject;

                string url = "Mesh/Mesh/" + obj.GetComponent<ShopItem>().GetShowImg();
                Mesh tempMesh = Util.GetGameBallMesh(obj.GetComponent<ShopItem>().GetShowImg(), url);
                ballShowCon.transform.GetChild(j).transform.Find("Ball_Gem_0").GetComponent<MeshFilter>().mesh = tempMesh;
                ballShowCon.transform.GetChild(j).transform.Find("Ball_Gem_0").GetComponent<MeshCollider>().sharedMesh = tempMesh;
                Util.ChangeLightCircle(ballShowCon.transform.GetChild(j).transform.Find("Ball_Gem_0").gameObject, "");
            }
            ShopShowShock();
        }
        else if (type == "bg")
        {
            Sprite tempsprite = Util.GetSpritePrefabs(obj.GetComponent<ShopItem>().GetShowImg() + "_show", "MyImg/UI/ShopUI/ShopShowBg/ShopShowConImg/" + obj.GetComponent<ShopItem>().GetShowImg() + "_show");
            bgShowCon.transform.parent.Find("BgShowImg").GetComponent<Image>().sprite = tempsprite;
            bgShowCon.transform.parent.Find("BgShowImg").GetComponent<Image>().SetNativeSize();
        }
    }
    /// <summary>
    /// Returns the coin icon's world-space position, not its local one.
    /// </summary>
    internal Vector3 GetAdBtnCoinPositon()
    {
        return adButton.transform.Find("ShowMoneyIcon").position;
    }
    /// <summary>
    /// Reads the current tab back from the visuals: the tab whose background shows choiceSprite.
    /// Balls wins if both match, and "" comes back if neither does.
    /// </summary>
    internal string GetCurLabel()
    {
        if (ballsLabelBtn.transform.Find("BtnBg").gameObject.GetComponent<Image>().sprite == choiceSprite)
            return "ball";
        if (backgroundLabelBtn.transform.Find("BtnBg").gameObject.GetComponent<Image>().sprite == choiceSprite)
            return "bg";
        return "";
    }
}
