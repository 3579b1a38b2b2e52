/*
 * Animates a spinning coin by swapping an Image's sprite through four loaded frames every 0.1
 * seconds, starting from a random frame. StopEffect pauses the swapping and StartEffect resumes
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RedGiftCoinEffect : MonoBehaviour
{
    private List<Sprite> imgList;
    private int index;
    private bool isRotate = true;
    private float timeDis = 0.1f;
    private float timeTotal;
    private float nowTime;
    void Start()
    {
        imgList = new List<Sprite>();
        imgList.Add(Util.GetSpritePrefabs("CoinIcon1", "MyImg/UI/RedGiftUI/CoinEffectImg/CoinIcon1"));
        imgList.Add(Util.GetSpritePrefabs("CoinIcon2", "MyImg/UI/RedGiftUI/CoinEffectImg/CoinIcon2"));
        imgList.Add(Util.GetSpritePrefabs("CoinIcon3", "MyImg/UI/RedGiftUI/CoinEffectImg/CoinIcon3"));
        imgList.Add(Util.GetSpritePrefabs("CoinIcon4", "MyImg/UI/RedGiftUI/CoinEffectImg/CoinIcon4"));
        gameObject.GetComponent<Image>().sprite = imgList[0];
        // Random.Range with ints excludes the upper bound, so the first frame shown by Update is
        // one of indices 0 to 3.
        index = Random.Range(0, 4);
    }

    void Update()
    {
        if (isRotate == false)
        {
            return;
        }
        // nowTime starts at 0, so the first swap happens on the first Update.
        if (Time.time - nowTime >= timeDis)
        {
            if (index >= imgList.Count)
            {
                index = 0;
            }
            nowTime = Time.time;
            gameObject.GetComponent<Image>().sprite = imgList[index];
            // The Image is resized to each sprite's own size on every swap.
            gameObject.GetComponent<Image>().SetNativeSize();
            index++;
            // The index wraps after the increment, so it never goes past the last frame.
            if (index >= imgList.Count)
            {
                index = 0;
            }
        }


    }

    public void StartEffect()
    {
        isRotate = true;
    }

    public void StopEffect()
    {
        isRotate = false;
    }
}
