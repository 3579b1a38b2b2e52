/*
 * Pairs a setting type with an untyped value; each typed property converts Value through
 * ConvertUtils on every read, with no caching.
 */
using System;
using UnityEngine;

public class SettingItem
{
    public SettingItemType Type { get; set; }

    public object Value { get; set; }


    public string ValueString
    {
        get { return ConvertUtils.ConvertTo<string>(Value); }
    }

    public int ValueInt
    {
        get { return ConvertUtils.ConvertTo<int>(Value); }
    }

    public float ValueFloat
    {
        get { return ConvertUtils.ConvertTo<float>(Value); }
    }

    public SettingItem(SettingItemType type, object value)
    {
        this.Type = type;
        this.Value = value;
    }
}
