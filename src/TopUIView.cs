/*
 * Shows the coin count and plays the fly-to-coin effect. Copies of a prefab start at a given
 * position, and each gets a curve component that moves it to the coin text. Init must run first,
 * as both methods use the objects it finds.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class TopUIView : View
{
    private GameObject coinText;
    private GameObject MoveCoinPosObj;
    private GameObject FlyMoveFabs;
    private GameObject FlyCon;
    private GameObject FlyNum;

    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    internal void Init()
    {
        coinText = transform.gameObject.transform.Find("ScreenAdaption_TopUI_RightUp").transform.Find("CoinCon").transform.Find("CoinConText").gameObject;
        // The target of the flying copies is the same coin text object as coinText.
        MoveCoinPosObj = transform.gameObject.transform.Find("ScreenAdaption_TopUI_RightUp").transform.Find("CoinCon").transform.Find("CoinConText").gameObject;

        FlyCon = transform.gameObject.transform.Find("ScreenAdaption_TopUI_Center").transform.Find("FlyCon").gameObject;
        FlyMoveFabs = Util.GetObjPrefabs("FlyMoveFabs", "MyPrefabs/Effect/FlyMoveFabs");
    }

    internal void UpdateCoinNum(int coinNum)
    {
        coinText.GetComponent<Text>().text = coinNum.ToString();
    }

    internal void FlyEffect(int num, Vector3 startPos, string startPosType = "coin", float posY = 100, string loadImgName = "", string loadImgPath= "",float scale = 1)
    {
        // The image goes on each copy, so the shared prefab keeps its own sprite for the calls
        // that pass no image name.
        Sprite sprite = FlyMoveFabs.GetComponent<Image>().sprite;
        if (loadImgName != "")
        {
            sprite = Util.GetSpritePrefabs(loadImgName, loadImgPath);
        }
        // At most 10 copies are spawned: num 25 still gives 10, while num 0 or below spawns none.
        if (num>10)
        {
            num = 10;
        }
        for (int i = 0; i < num; i++)
        {   
            GameObject go = Instantiate(FlyMoveFabs);
            go.GetComponent<Image>().sprite = sprite;
            go.transform.SetParent(FlyCon.gameObject.transform);
            // Only x and y come from startPos; z keeps the value the copy has after being
            // parented.
            Vector3 pos = go.transform.position;
            pos.x = startPos.x;
            pos.y = startPos.y;
            go.transform.position = pos;
            go.transform.localScale = new Vector3(scale, scale, scale);
            go.AddComponent<curve>();
            // Start and target are both world positions, so startPos must be in world space, as
            // GetItemPos and GetGiftBoxPos return it.
            go.GetComponent<curve>().StartMove(go.transform.position, MoveCoinPosObj.transform.position, false,0.5f);
        }
    }
}
