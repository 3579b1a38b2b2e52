/*
 * Locale codes as plain strings, used as keys when messages are stored and looked up;
 * SIMPLIFIED_CHINESE is the starting global default.
 */
using UnityEngine;

public class Locale
{
    public static readonly string SIMPLIFIED_CHINESE = "zh_CN";
    public static readonly string TRADITIONAL_CHINESE = "zh_TW";
    public static readonly string CHINESE = "zh";
    public static readonly string FRENCH = "fr";
    public static readonly string ENGLISH = "en";
    public static readonly string JAPANESE = "ja";
}
