/*
 * Mediates the skin shop view. On register it initialises the view, records it in
 * model.UI_View_Dic, shows the chosen ball and background skins, subscribes to the view's string
 * events and dispatches ShopUI_Command. Buying runs across several events. UpdatePriceLabel sets
 * the active tab and caches its price, OnClickBuyBtn spends coins and asks the view for a random
 * skin, and the view's Event_BuySucc reaches BuySucc, which unlocks, selects and saves that skin.
 * A rewarded video adds coins and refreshes the active tab.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class ShopUIMediator : EventMediator
{
    public int curBallSkinID;
    public int curBgSkinID;
    public int curBallBuyTimes;
    public int curBgBuyTimes;
    /// <summary>
    /// Set by UpdatePriceLabel and read by OnClickBuyBtn to decide which cached price to charge.
    /// </summary>
    private ShopLabelState LabelState;
    private int curBallPrice;
    private int curBgPrice;
    /// <summary>
    /// Tracks the item whose border is currently on, so the next selection can turn it off.
    /// </summary>
    private GameObject lastClickBall;
    private GameObject lastClickBg;

    [Inject]
    public ShopUIView view
    {
        get;
        set;
    }
    [Inject]
    public Model model { get; set; }
    [Inject]
    public GameDefManager GameDefManager { get; set; }
    [Inject]
    public GameOptions GameOptions { get; set; }

    public override void OnRegister()
    {
        view.Init();
        model.UI_View_Dic.Add(UIName.ShopUI, view);
        curBallSkinID = model.GetChoiceBallSkin();
        curBgSkinID = model.GetChoiceBgSkin();
        view.InitShowImg(curBallSkinID, curBgSkinID, model);
        // Listener names must match the strings the view dispatches. For example, ball content
        // arrives as "Event_BallContent" while background content arrives as
        // "Event_InitBgContent".
        view.dispatcher.AddListener("CloseShopUI", this.OnCloseShopUI);
        view.dispatcher.AddListener("OnClickBallsBtn", this.OnclickBallsBtn);
        view.dispatcher.AddListener("OnClickBackgroundBtn", this.OnClickBackgroundBtn);
        view.dispatcher.AddListener("Event_BallContent", this.InitBallContent);
        view.dispatcher.AddListener("Event_InitBgContent", this.InitBgContent);
        view.dispatcher.AddListener("Event_OnClickBuyBtn", this.OnClickBuyBtn);
        view.dispatcher.AddListener("Event_OnClickADBtn", this.OnClickADBtn);
        view.dispatcher.AddListener("Event_UpdatePriceLabel", this.UpdatePriceLabel);
        view.dispatcher.AddListener("Event_BuySucc", this.BuySucc);
        view.dispatcher.AddListener("Event_ChangeShopShowImg", this.ChangeShopShowImg);
        dispatcher.Dispatch("ShopUI_Command");
    }

    private void OnCloseShopUI()
    {
        view.ShowVisible(false);
    }

    private void OnclickBallsBtn()
    {
        view.UpdateBallsLabel();
    }

    private void OnClickBackgroundBtn()
    {
        view.UpdateBackgroundLabel();
    }
    private void ShopShowShock()
    {
        view.ShopShowShock();
    }
    /// <summary>
    /// 初始化球皮肤商店
    /// </summary>
    private void InitBallContent()
    {
        view.InitBallContent(model.skinData);
    }

    /// <summary>
    /// 初始化背景皮肤商店
    /// </summary>
    private void InitBgContent()
    {
        view.InitBgContent(model.skinData);
    }

    /// <summary>
    /// 选择新球皮肤
    /// </summary>
    public void ChoiceNewBallSkin(GameObject obj, bool isClick = false)	//obj为按钮对象，非itemTF
    {
        // On the first selection nothing has been clicked yet, so the view supplies the item for
        // the current skin ID, which lets its border be cleared.
        if (lastClickBall == null)
        { lastClickBall = view.GetFirstLastBall(curBallSkinID); }
        // The selection is written to the model before the borders change, so the choice persists
        // even without a click event.
        model.SetChoiceBallSkin(obj.GetComponent<ShopItem>().GetInfoID());
        curBallSkinID = obj.GetComponent<ShopItem>().GetInfoID();
        lastClickBall.GetComponent<ShopItem>().ChangeBorder(false);
        obj.GetComponent<ShopItem>().ChangeBorder(true);
        lastClickBall = obj;

        // Only clicked selections refresh the preview and game skin. BuySucc calls without
        // isClick, so a bought skin is selected but not previewed here.
        if (isClick==true)
        {
            view.dispatcher.Dispatch("Event_ChangeShopShowImg","ball");
        }
    }

    /// <summary>
    /// 选择新背景皮肤
    /// </summary>
    public void ChoiceNewBgSkin(GameObject obj,bool isClick=false)		//参数为按钮对象，非itemTF
    {
        // Same lazy start as for balls, using the current background skin ID.
        if (lastClickBg == null)
        { lastClickBg =  view.GetFirstLastBg(curBgSkinID); }
        model.SetChoiceBgSkin(obj.GetComponent<ShopItem>().GetInfoID());
        curBgSkinID = obj.GetComponent<ShopItem>().GetInfoID();
        lastClickBg.GetComponent<ShopItem>().ChangeBorder(false);
        obj.GetComponent<ShopItem>().ChangeBorder(true);
        lastClickBg = obj;
        if (isClick == true)
        {
            view.dispatcher.Dispatch("Event_ChangeShopShowImg","bg");
        }
    }

    /// <summary>
    /// 购买按钮
    /// </summary>
    public void OnClickBuyBtn()
    {
        // The check uses the price cached by the last UpdatePriceLabel for the active tab. If
        // coins are short, nothing happens.
        if (LabelState == ShopLabelState.Ball&&curBallPrice<= model.GetCoin())
        {
            model.AddCoin (-curBallPrice);
            view.RandomGetSkin("ball");
        }
        else if (LabelState == ShopLabelState.Bg && curBgPrice <= model.GetCoin())
        {
            model.AddCoin(-curBgPrice);
            view.RandomGetSkin("bg");
        }
    }
    /// <summary>
    /// 购买成功获得皮肤
    /// </summary>
    private void BuySucc(IEvent evt)
    {
        // The view sends the won item's button object, and its ShopItem ID is matched against the
        // skin list.
        GameObject getObj= evt.data as GameObject;
        int id= getObj.GetComponent<ShopItem>().GetInfoID();

        if(view.GetCurRandomType()== "ball")   //球类型皮肤
        {
            // If no skin in the list has that ID, nothing is unlocked or saved.
            for (int i = 0; i < model.skinData.buyBallSkinArr.Count; i++)
            {
                if(model.skinData.buyBallSkinArr[i].ID==id)
                {
                    model.skinData.buyBallSkinArr[i].ifUnlock = true;
                    ChoiceNewBallSkin(getObj);
                    model.SaveSkinData();
                    break;
                }
            }
        }
        else if (view.GetCurRandomType() == "bg")   //背景类型皮肤
        {
            for (int i = 0; i < model.skinData.buyBgSkinArr.Count; i++)
            {
                if (model.skinData.buyBgSkinArr[i].ID == id)
                {
                    model.skinData.buyBgSkinArr[i].ifUnlock = true;
                    ChoiceNewBgSkin(getObj);
                    model.SaveSkinData();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 更新购买价格显示
    /// </summary>
    public void UpdatePriceLabel(IEvent evt)
    {
        int price = 0;

        // The event data names the tab, either "ball" or "bg", and any other value leaves price at
        // 0.
        if (evt.data.ToString() == "ball")
        {
            LabelState = ShopLabelState.Ball;

            int ballFripNum = 0; //免费解锁球皮肤数量
            int ballBuyNum = 0;  //购买方式解锁球皮肤数量
            // Ball items are type 1. Those with freeUnlock 1 are counted as unlocked without
            // purchase.
            foreach (ShopItemDef itemDef in GameDefManager.GetShopItemDefs())
            {
                if (itemDef.Type == 1 && itemDef.freeUnlock == 1)
                {
                    ballFripNum += 1;
                }
                else if (itemDef.Type == 1 && itemDef.freeUnlock == 0)
                {
                    ballBuyNum += 1;
                }
            }

            int nowUnlockBallNum = 0;//当前已解锁球皮肤数量
            for (int i = 0; i < model.skinData.buyBallSkinArr.Count; i++)
            {
                if (model.skinData.buyBallSkinArr[i].ifUnlock)
                {
                    nowUnlockBallNum += 1;
                }

            }

            // The purchase count is the unlocked skins minus the free ones. For example, with 3
            // free items and 5 unlocked, lastBuyNum is 2 and the price for the 3rd purchase is
            // looked up.
            int lastBuyNum = nowUnlockBallNum - ballFripNum;
            if (GameDefManager.GetShopPriceDefByTypeAndBuy(1, lastBuyNum + 1) != null)
            {
                price = GameDefManager.GetShopPriceDefByTypeAndBuy(1, lastBuyNum + 1).Price;
                curBallPrice = price;
            }
            else
            {
                // When there is no price entry for the next purchase, -1 is shown and the cached
                // price is left as it was.
                price = -1;
            }


        }
        else if (evt.data.ToString() == "bg")
        {
            LabelState = ShopLabelState.Bg;
            int bgFripNum = 0; //免费解锁背景皮肤数量
            int bgBuyNum = 0;  //购买方式解锁背景皮肤数量
            // Background items are type 2, counted the same way as balls.
            foreach (ShopItemDef itemDef in GameDefManager.GetShopItemDefs())
            {
                if (itemDef.Type == 2 && itemDef.freeUnlock == 1)
                {
                    bgFripNum += 1;
                }
                else if (itemDef.Type == 2 && itemDef.freeUnlock == 0)
                {
                    bgBuyNum += 1;
                }
            }

            int nowUnlockBgNum = 0;//当前已解锁背景皮肤数量
            for (int i = 0; i < model.skinData.buyBgSkinArr.Count; i++)
            {
                if (model.skinData.buyBgSkinArr[i].ifUnlock)
                {
                    nowUnlockBgNum += 1;
                }

            }

            // Same rule as for balls: unlocked backgrounds minus free ones gives the purchases so
            // far.
            int lastBuyNum = nowUnlockBgNum - bgFripNum;
            if (GameDefManager.GetShopPriceDefByTypeAndBuy(2, lastBuyNum + 1) != null)
            {
                price = GameDefManager.GetShopPriceDefByTypeAndBuy(2, lastBuyNum + 1).Price;
                curBgPrice = price;
            }
            else
            {
                price = -1;
            }
        }

        bool isCanBuy = false;
        // The flag compares the displayed price with current coins so the view can mark the button
        // as affordable or not.
        if (price <= model.GetCoin())
        { isCanBuy = true; }
        view.UpdateBuyPriceBtn(price.ToString(), isCanBuy);
    }

    public void ChangeShopShowImg(IEvent evt)
    {
        if (evt.data as string == "ball")	//如果是球皮肤
        {
            // The preview uses the last selected item, so a selection must have happened before
            // this event.
            view.ChangeShowImg("ball", lastClickBall,model);
            // Ball changes also trigger a global lighting update, while background changes only
            // replace the game background.
            dispatcher.Dispatch("MainGame_ChangeBallSkin", lastClickBall.GetComponent<ShopItem>().GetShowImg());
            dispatcher.Dispatch("GlobalChangeGlobalLight");
        }
        else if (evt.data as string == "bg")	//如果是背景皮肤
        {
            view.ChangeShowImg("bg", lastClickBg,model);
            dispatcher.Dispatch("MainGame_ReplaceBgSkin");
        }
    }

    /// <summary>
    /// 广告领取金币按钮
    /// </summary>
    private void OnClickADBtn()
    {
        // ADBtnVideoComplete has no caller in this class. It is named here as a string with this
        // GameObject, so renaming the method means updating this string.
        ToponAdManager.Instance.ShowVideo(EventSource.GetShopAdBtnCoin, gameObject, "ADBtnVideoComplete");
    }

    /// <summary>
    /// 广告领取金币成功
    /// </summary>
    private void ADBtnVideoComplete()
    {
        // After the coin reward, the active tab is redrawn so its price button reflects the new
        // balance.
        model.AddCoin(GameOptions.ShopAdBtnGetCoin);

        if (view.GetCurLabel() == "ball")
        {
            view.UpdateBallsLabel(); //刷新UI
        }
        else if (view.GetCurLabel() == "bg")
        {
            view.UpdateBackgroundLabel(); //刷新UI
        }

        //金币飞动
        FlyEffectData data = new FlyEffectData(10, view.GetAdBtnCoinPositon(), "coin", 100, 1);
        data.SetImg("Coin", "MyImg/UI/MenuUI/Coin");
        dispatcher.Dispatch("TopUI_Command_FlyEffect", data);
    }

}
