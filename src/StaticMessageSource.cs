/*
 * Stores message templates per locale and code, and formats them on lookup. A missing locale or
 * code logs a warning and returns the code itself, so GetMessage("hello", args, "fr") with no
 * French entry yields "hello".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StaticMessageSource
{
    // locale/code/message
    private IDictionary<string, IDictionary<string, string>> _messagesRepo = new Dictionary<string, IDictionary<string, string>>();

    public void AddMessage(string code, string locale, string msg)
    {
        if (!_messagesRepo.ContainsKey(locale))
        {
            IDictionary<string, string> msgs = new SortedDictionary<string, string>();
            _messagesRepo[locale] = msgs;
        }
        // Adding the same code twice for one locale throws ArgumentException from the dictionary.
        _messagesRepo[locale].Add(code, msg);
    }

    public String GetMessage(string code, object[] args, string locale)
    {
        IDictionary<string, string> msgs = _messagesRepo.ContainsKey(locale) ? _messagesRepo[locale] : null;
        if (msgs != null && msgs.ContainsKey(code)) {
            return string.Format(msgs[code], args);
        }

        Debug.LogWarning(String.Format("[i18n] Not found message for locale:{0}, code:{1}", locale, code));

        return code;
    }
}
