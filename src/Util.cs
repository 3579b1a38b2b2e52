/*
 * Static helpers for shortened and clock-style number formatting, Unix timestamps, a cubic Bezier
 * point, simple string substitution, name-keyed caches over Resources.Load, and the light-circle
 * layout on a ball object. The four caches share one pattern: a static dictionary created on first
 * use, looked up by a name the caller chooses, and filled from the given Resources path whenever
 * the lookup yields nothing. ChangeLightCircle reads the chosen ball skin from Model and the skin
 * table to decide whether the LightCon child is shown, then places its three light images for a
 * few known skin names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Util: MonoBehaviour
{
    /// <summary>
    /// Read by NumToChinese; holds exactly ten entries, for 0 to 9.
    /// </summary>
    public static string[] ChineseNum = new string[10] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
    /// <summary>
    /// Shortens a non-negative number by its digit count. Under 4 digits it comes back unchanged.
    /// With 4–6 digits it keeps the leading digits and adds K, with 7–9 it adds M, and with 10–12
    /// it adds G. One decimal is added from the next digit unless that digit is 0, and that digit
    /// is cut, not rounded.
    /// </summary>
    public static string NumToString(int num)
    {
        char[] numArray = num.ToString().ToCharArray();
        
        string ConvertStr = "";

        if (numArray.Length < 4)
        {
            for (int i = 0; i < numArray.Length; i++)
            {
                ConvertStr += numArray[i];
            }
        }
        else if (numArray.Length >= 4 && numArray.Length < 7)
        {
            
            // Example 12345: it has five digits, so the loop writes '1' and '2'. At i = 1 (length
            // - 4) the next digit '3' is not '0', which gives "12.3K". 1999 gives "1.9K" and 1050
            // gives "1K".
            for (int i = 0; i < numArray.Length - 3; i++)
            {
                ConvertStr += numArray[i];
                if (i == numArray.Length - 4 && numArray[i + 1].ToString() != "0")
                {
                    ConvertStr += "." + numArray[i+1];
                }
            }

            ConvertStr += "K";
        }
        else if (numArray.Length >= 7 && numArray.Length < 10)
        {
            for (int i = 0; i < numArray.Length - 6; i++)
            {
                ConvertStr += numArray[i];
                if (i == numArray.Length - 7 && numArray[i + 1].ToString() != "0")
                {
                    ConvertStr += "." + numArray[i + 1];
                }
            }

            ConvertStr += "M";
        }
        else if (numArray.Length >= 10 && numArray.Length < 13)
        {
            // A non-negative int has at most 10 digits, so this is the last branch it can reach;
            // 2147483647 gives "2.1G".
            for (int i = 0; i < numArray.Length - 9; i++)
            {
                ConvertStr += numArray[i];
                if (i == numArray.Length - 10 && numArray[i + 1].ToString() != "0")
                {
                    ConvertStr += "." + numArray[i + 1];
                }
            }

            ConvertStr += "G";
        }
        
        return ConvertStr;
    }

    /// <summary>
    /// Whole seconds since the Unix epoch in UTC. The milliseconds are rounded to a long, and
    /// integer division by 1000 drops the remainder before the result widens to double.
    /// </summary>
    public static double GetTimeStamp()
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        return Convert.ToInt64(ts.TotalMilliseconds) / 1000;
    }
    /// <summary>
    /// Milliseconds since the Unix epoch in UTC, rounded to a whole number.
    /// </summary>
    public static double GetTimeStampMills()
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        return Convert.ToInt64(ts.TotalMilliseconds);
    }

    /// <summary>
    /// Returns the point at t on the cubic Bezier curve with control points p0–p3, found by
    /// repeated linear interpolation: first the segment points A, B and C, then D and E, then the
    /// result. t = 0 gives p0, t = 1 gives p3, and t = 0.5 gives (p0 + 3p1 + 3p2 + p3) / 8.
    /// </summary>
    public static Vector3 GetCurveCoefficient(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        Vector3 A = (1 - t) * p0 + t * p1;
        Vector3 B = (1 - t) * p1 + t * p2;
        Vector3 C = (1 - t) * p2 + t * p3;
        Vector3 D = (1 - t) * A + t * B;
        Vector3 E = (1 - t) * B + t * C;

        return (1 - t) * D + t * E;
    }

    /// <summary>
    /// Formats seconds as hh:mm:ss and pads each part below 10 with a leading zero. Example 3725: 1
    /// hour, (3725 - 3600) / 60 = 2 minutes and 5 seconds, giving "01:02:05". Hours above 99 print
    /// in full, so 360000 gives "100:00:00".
    /// </summary>
    public static string GetTimeFormat(int seconds)
    {
        int miao = 0;
        string str_yan = "";
        int fen = 0;
        string str_fen = "";
        int xiaoshi = 0;
        string str_xiaoshi = "";
        xiaoshi = seconds / 3600;
        fen = (seconds - xiaoshi * 3600) / 60;
        miao = seconds - xiaoshi * 3600 - fen * 60;
        if (xiaoshi < 10)
        {
            str_xiaoshi = "0" + xiaoshi;
        }
        else
        {
            str_xiaoshi = xiaoshi.ToString();
        }
        if (fen < 10)
        {
            str_fen = "0" + fen;
        }
        else
        {
            str_fen = fen.ToString();
        }
        if (miao < 10)
        {
            str_yan = "0" + miao;
        }
        else
        {
            str_yan = miao.ToString();
        }
        return str_xiaoshi + ":" + str_fen + ":" + str_yan;
    }


    /// <summary>
    /// Valid only for 0–9; any other value throws IndexOutOfRangeException.
    /// </summary>
    public static string NumToChinese(int num)
    {
        return ChineseNum[num];
    }

    /// <summary>
    /// Packs the local date as year * 10000 + month * 100 + day, so the digits read year, month,
    /// day and a later date gives a larger number.
    /// </summary>
    public static int SpecificDateNum()
    {
        DateTime currentTime = DateTime.Now;
        return currentTime.Year * 10000 + currentTime.Month * 100 + currentTime.Day;
    }

    /// <summary>
    /// Returns an empty string for null or empty input; otherwise replaces every "{0}" with rest.
    /// </summary>
    public static string substitute(string str, string rest)
    {
        if(str == null || str == "")
        {
            return "";
        }
        str = str.Replace("{0}", rest);
        return str;
    }



    /// <summary>
    /// Cache for GetGameBallMesh; null until the first call creates it.
    /// </summary>
    public static Dictionary<string, Mesh> skinMeshDic;
    /// <summary>
    /// The name, not the path, is the key, so a later call with the same name but another path
    /// returns the mesh loaded first.
    /// </summary>
    public static Mesh GetGameBallMesh(string meshName, string path)
    {
        if (skinMeshDic == null)
        {
            skinMeshDic = new Dictionary<string, Mesh>();
        }
        Mesh temp = null;
        skinMeshDic.TryGetValue(meshName, out temp);
        // A name whose load found nothing, or whose mesh was destroyed, is loaded again and its
        // entry replaced.
        if (temp == null)
        {
            temp = Resources.Load<Mesh>(path);
            skinMeshDic[meshName] = temp;
        }

        return temp;
    }

    public static Dictionary<string, GameObject> objPrefabsDic;
    public static GameObject GetObjPrefabs(string objnName, string path)
    {
        if (objPrefabsDic == null)
        {
            objPrefabsDic = new Dictionary<string, GameObject>();
        }
        GameObject temp = null;
        objPrefabsDic.TryGetValue(objnName, out temp);
        // Same refill rule as the mesh cache: a missing entry, a null entry or a destroyed asset
        // triggers a new Resources.Load.
        if (temp == null)
        {
            temp = Resources.Load<GameObject>(path);
            objPrefabsDic[objnName] = temp;
        }

        return temp;
    }

    public static Dictionary<string, Sprite> spritePrefabsDic;
    /// <summary>
    /// Same name-keyed caching as GetObjPrefabs, for sprites; the texture cache below works the
    /// same way.
    /// </summary>
    public static Sprite GetSpritePrefabs(string objnName, string path)
    {
        if (spritePrefabsDic == null)
        {
            spritePrefabsDic = new Dictionary<string, Sprite>();
        }
        Sprite temp = null;
        spritePrefabsDic.TryGetValue(objnName, out temp);
        if (temp == null)
        {
            temp = Resources.Load<Sprite>(path);
            spritePrefabsDic[objnName] = temp;
        }

        return temp;
    }

    public static Dictionary<string, Texture2D> texture2DPrefabsDic;
    public static Texture2D GetTexture2DPrefabs(string objnName, string path)
    {
        if (texture2DPrefabsDic == null)
        {
            texture2DPrefabsDic = new Dictionary<string, Texture2D>();
        }
        Texture2D temp = null;
        texture2DPrefabsDic.TryGetValue(objnName, out temp);
        if (temp == null)
        {
            temp = Resources.Load<Texture2D>(path);
            texture2DPrefabsDic[objnName] = temp;
        }

        return temp;
    }

    /// <summary>
    /// Shows LightCon when the chosen skin's IsLightCircle is yes or when any name is given, so a
    /// non-empty name turns the circle on even for skins without one. Only the three listed names
    /// change the layout. Any other name, and the empty name, leave the lights as they were last
    /// set.
    /// </summary>
    public static void ChangeLightCircle(GameObject gameObject, string name = "")
    {
        string curBallSkinName = StrangeIocUtils.GetInstance<Model>().curBallSkinName;
        if ((GameDefManager.INSTANCE.GetSkinDefById(StrangeIocUtils.GetInstance<Model>().GetChoiceBallSkin())).IsLightCircle == (int)GameDefine.YesOrNo.yes || name != "")
        {
            // Expects LightCon to hold LightBig, LightMiddle and LightSmall. Find returns null
            // when one is missing, and the .gameObject access then throws.
            GameObject LightBig = gameObject.transform.Find("LightCon").Find("LightBig").gameObject;
            GameObject LightMiddle = gameObject.transform.Find("LightCon").Find("LightMiddle").gameObject;
            GameObject LightSmall = gameObject.transform.Find("LightCon").Find("LightSmall").gameObject;
            gameObject.transform.Find("LightCon").gameObject.SetActive(true);
            // Each layout sets position, size, alpha, scale and rotation on every light it shows,
            // so switching skins carries over no values from the last layout. This layout hides
            // LightMiddle.
            if (name == "Ball_CorrectUvs" || name == "danqiu2")
            {
                Vector3 pos = new Vector3(-45, 55, -200);
                LightBig.transform.localPosition = pos;
                LightBig.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(66.7f, 58.4f);
                // Color is a struct, so the copy is changed and then assigned back for the new
                // alpha to take effect.
                Color color = LightBig.GetComponent<UnityEngine.UI.Image>().color;
                color.a = 1;
                LightBig.GetComponent<UnityEngine.UI.Image>().color = color;
                LightBig.transform.localScale = new Vector3(1, 1, 1);
                LightBig.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                LightMiddle.SetActive(false);
                pos = new Vector3(52, -54, -200);
                LightSmall.transform.localPosition = pos;
                LightSmall.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(55.2f, 47.1f);
                color = LightSmall.GetComponent<UnityEngine.UI.Image>().color;
                color.a = 1;
                LightSmall.GetComponent<UnityEngine.UI.Image>().color = color;
                LightSmall.transform.localScale = new Vector3(1, 1, 1);
                LightSmall.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
            else if (name == "XYX_tangguo_beike")
            {
                Vector3 pos = new Vector3(-37, 75, -200);
                LightBig.transform.localPosition = pos;
                LightBig.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(41.1f, 35.1f);
                Color color = LightBig.GetComponent<UnityEngine.UI.Image>().color;
                color.a = 1;
                LightBig.GetComponent<UnityEngine.UI.Image>().color = color;
                LightBig.transform.localScale = new Vector3(1, 1, 1);
                LightBig.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));


                // Of the three layouts, only this one shows LightMiddle, at lower alpha and scale.
                LightMiddle.SetActive(true);
                pos = new Vector3(-78, 28, -200);
                LightMiddle.transform.localPosition = pos;
                LightMiddle.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(37.9f, 48.5f);
                color = LightMiddle.GetComponent<UnityEngine.UI.Image>().color;
                color.a = 0.6f;
                LightMiddle.GetComponent<UnityEngine.UI.Image>().color = color;
                LightMiddle.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                LightMiddle.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -1.894f));

                pos = new Vector3(66.8f, -67.1f, -200);
                LightSmall.transform.localPosition = pos;
                LightSmall.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(44.3f, 30.7f);
                color = LightSmall.GetComponent<UnityEngine.UI.Image>().color;
                color.a = 0.6f;
                LightSmall.GetComponent<UnityEngine.UI.Image>().color = color;
                LightSmall.transform.localScale = new Vector3(0.9f, 0.9f, 1);
                LightSmall.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 16.251f));
            }
            else if (name == "XYX_tangguo_huaban")
            {
                Vector3 pos = new Vector3(-35, 64, -200);
                LightBig.transform.localPosition = pos;
                LightBig.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(60.7f, 54.7f);
                Color color = LightBig.GetComponent<UnityEngine.UI.Image>().color;
                color.a = 1;
                LightBig.GetComponent<UnityEngine.UI.Image>().color = color;
                LightBig.transform.localScale = new Vector3(1, 1, 1);
                LightBig.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));


                LightMiddle.SetActive(false);
                pos = new Vector3(44, -73, -200);
                LightSmall.transform.localPosition = pos;
                LightSmall.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(43.3f, 30.7f);
                color = LightSmall.GetComponent<UnityEngine.UI.Image>().color;
                color.a = 0.6f;
                LightSmall.GetComponent<UnityEngine.UI.Image>().color = color;
                LightSmall.transform.localScale = new Vector3(0.9f, 0.9f, 1);
                LightSmall.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 16.251f));
            }
        }
        else
        {
            // A skin without a light circle, called with no name, hides the whole container.
            gameObject.transform.Find("LightCon").gameObject.SetActive(false);
        }

       
       
    }
}
