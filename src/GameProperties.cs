/*
 * Wraps a parsed JSON object and exposes typed settings. getPropertyValue picks a cast by
 * comparing T with string, int or long.
 */
using LitJson;
using UnityEngine;

public class GameProperties
{

    private JsonData _rawObject;

    public GameProperties(JsonData rawObject)
    {
        this._rawObject = rawObject;
    }

    public string DefaultLocale
    {
        get
        {
            return getPropertyValue<string>("DefaultLocale");
        }
    }

    // The game server's address; null when the setting is absent.
    public string ServiceUrl
    {
        get
        {
            // The ContainsKey check turns a missing key into null; DefaultLocale has no such check
            // and indexes directly.
            return _rawObject.ContainsKey("ServiceUrl") ? getPropertyValue<string>("ServiceUrl") : null;
        }
    }

    private T getPropertyValue<T>(string key)
    {
        object objValue = null;
        if (typeof (string) == typeof (T))
        {
            objValue = (string) (_rawObject[key]);
        }
        else if (typeof (int) == typeof (T))
        {
            objValue = (int) _rawObject[key];
        }
        else if (typeof (long) == typeof (T))
        {
            objValue = (long) _rawObject[key];
        }
        // For any other T, objValue stays null, so a value-type T throws on this cast and a
        // reference-type T gets null.
        return (T) objValue;
    }
}
