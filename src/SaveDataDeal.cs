/*
 * Repairs saved player JSON text that lacks keys, using a static table of key names with default
 * values. DealGetBaseInfo checks each table name in order and inserts the missing ones before the
 * final closing brace. The two lookup helpers return a row's number or boolean default by name.
 * BaseInfoData is one table row.
 */
using System;
using UnityEngine;
using LitJson;

public static class SaveDataDeal {

    //所有保存要用到的数据
    public static BaseInfoData[] BaseInitData = new BaseInfoData[]
    {
        new BaseInfoData ("Coin",0),
        new BaseInfoData ("Gem",0),
        new BaseInfoData ("ChoiceSkin", 0),
        new BaseInfoData ("HighestScore", 0),
        new BaseInfoData ("Level", 1),
        new BaseInfoData ("IsVibrate", 0, true, true),
        new BaseInfoData ("Score", 0),
        new BaseInfoData ("CurExp", 0),
    };

    /// <summary>
    /// Gets the base info init data.根据名字获取基本数据
    /// </summary>
    /// <returns>The initial value for the name.</returns>
    public static float GetBaseInfoInitData(string name)
    {

        // The first row with a matching name wins; an unknown name returns 0.
        for (int i = 0; i < BaseInitData.Length; i++)
        {
            if (BaseInitData[i].Name == name)
            {
                return BaseInitData[i].Value;
            }
        }
        return 0;
    }

    public static bool GetBaseInfoInitDataBool(string name)
    {
        for (int i = 0; i < BaseInitData.Length; i++)
        {
            if (BaseInitData[i].Name == name)
            {
                // An unknown name, or a row not marked boolean, gives false.
                return BaseInitData[i].boolValue;
            }
        }
        return false;
    }

    public static string DealGetBaseInfo(string infoStr)
    {
        // Each name is searched with its quotes around it, so "Score" is not matched inside
        // "HighestScore". Names already present are left untouched.
        for (int i = 0; i < BaseInitData.Length; i++)
        {
            //用contain去判断它的name是否存在
            if (infoStr.IndexOf("\"" + BaseInitData[i].Name + "\"") == -1)
            {
                // Keeps the text before the last closing brace, the one that ends the object.
                string jsonStr = infoStr.Substring(0, infoStr.LastIndexOf('}'));
                if (!BaseInitData[i].isBool)
                {
                    // Numbers are written from the float Value, so a default of 1 appears as 1.
                    infoStr = jsonStr + ",\\\"" + BaseInitData[i].Name + "\\\":" + BaseInitData[i].Value + "}";
                }
                else
                {
                    string boolValue = "false";
                    if (BaseInitData[i].boolValue)
                    {
                        boolValue = "true";
                    }
                    else
                    {
                        boolValue = "false";
                    }
                    infoStr = jsonStr + ",\\\"" + BaseInitData[i].Name + "\\\":" + boolValue + "}";
                }

                // The appended key was wrapped in backslash-quote pairs, and splitting on the
                // backslash and joining the first three pieces removes them. For example,
                // {"Coin":5} missing Gem becomes {"Coin":5,\"Gem\":0} and then {"Coin":5,"Gem":0}.
                infoStr = infoStr.Split('\\')[0] + infoStr.Split('\\')[1] + infoStr.Split('\\')[2];

            }

        }
        return infoStr;
    }

}


public class BaseInfoData
{
    public string Name;
    public float Value;
    public bool isBool;
    public bool boolValue;

    public BaseInfoData(string name,float value,bool isbool = false,bool boolvalue = false)
    {
        Name = name;
        Value = value;
        isBool = isbool;
        // boolValue stays false unless the row is marked boolean.
        if (isbool)
        {
            boolValue = boolvalue;
        }
    }


}



public class BaseInfoData1
{
    public string name;
    public float value;
    public bool isbool;
    public BaseInfoData1()
    {
        // Construction writes an empty message to the Unity log.
        Debug.Log("");
    }


}
