/*
 * Keeps one shared access token in a static read-write property.
 */
using System;

public class AccessTokenHolder
{
    public static String AccessToken {
        get;
        set;
    }
}
