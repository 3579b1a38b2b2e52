/*
 * Tracks each ball and background skin's shop item ID, unlock state and skin definition in two
 * lists, which Model serializes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SkinData
{
    public List<BuyBgSkinData> buyBgSkinArr;
    public List<BuyBallSkinData> buyBallSkinArr;
    public SkinData()
    {
        buyBgSkinArr = new List<BuyBgSkinData>();
        buyBallSkinArr = new List<BuyBallSkinData>();
    }
    public void InitBallData(ShopItemDef item){
        BuyBallSkinData buyball = new BuyBallSkinData ();
        buyball.ID = item.Id;
        // An item counts as unlocked from the start only when its freeUnlock flag equals 1.
        buyball.ifUnlock = item.freeUnlock == 1;//免费解锁
        buyball.SkinDef = item.SkinDef;
        buyBallSkinArr.Add (buyball);
    }

    public void InitBgData(ShopItemDef item){
        BuyBgSkinData buybg = new BuyBgSkinData ();
        buybg.ID = item.Id;
        buybg.ifUnlock = item.freeUnlock == 1;
        buybg.SkinDef = item.SkinDef;
        buyBgSkinArr.Add (buybg);
    }

    public string GetCurBallName(int ballId){
        // Linear search by ID that returns the first match's image name, or an empty string when
        // none matches.
        for (int i = 0; i < buyBallSkinArr.Count; i++) {
            if (buyBallSkinArr [i].ID == ballId) {
                return buyBallSkinArr [i].SkinDef.Image;
            }
        }
        return "";
    }

    public string GetCurBgname(int bgId){
        for (int i = 0; i < buyBgSkinArr.Count; i++) {
            if (buyBgSkinArr [i].ID == bgId) {
                return buyBgSkinArr [i].SkinDef.Image;
            }
        }
        return "";
    }


}
public class BuyBgSkinData{
    public int ID;
    public bool ifUnlock;
    public SkinDef SkinDef;
}
public class BuyBallSkinData{
    public int ID;
    public bool ifUnlock;
    public SkinDef SkinDef;
}
