/*
 * Base mediator that binds UI Text labels to message codes and fills them from the injected
 * MessageSourceAccessor. When locale support is switched on, a "Setting_LocaleChanged" event
 * refreshes every bound label. After that it calls the OnLocaleChanged hook with the event's data
 * as the locale. Subclasses bind their labels and set LocaleChangedSupport. OnRemove switches
 * support off, which removes the listener again.
 */
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;


public class I18nSupportedMediator : EventMediator
{
    [Inject]
    public MessageSourceAccessor MessageSourceAccessor {get;set;}

    /// <summary>
    /// Returns null and logs a warning when no accessor was injected, so bound labels are then set
    /// to null text.
    /// </summary>
    protected String getString(String code, params object[] args)
    {
        if (MessageSourceAccessor == null)
        {
            Debug.LogWarning("[I18nSupportedMediator] MessageSourceAccessor Null");
            return null;
        }
        return MessageSourceAccessor.GetMessage(code, args);
    }

    private bool _localeChangedSupport = false;
    protected bool LocaleChangedSupport
    {
        get {
            return _localeChangedSupport;
        }
        set
        {
            // Same-value sets return early, so repeated true never adds the listener twice and
            // false never removes one that was not added.
            if (value == _localeChangedSupport)
            {
                return;
            }
            _localeChangedSupport = value;
            if (_localeChangedSupport)
            {
                dispatcher.AddListener("Setting_LocaleChanged", OnLocaleChanged0);
            }
            else
            {
                dispatcher.RemoveListener("Setting_LocaleChanged", OnLocaleChanged0);
            }
        }
    }

    public override void OnRemove()
    {
        LocaleChangedSupport = false;
    }

    /// <summary>
    /// Labels are updated before the subclass hook runs. The event data is cast to String, so any
    /// other payload type throws here.
    /// </summary>
    private void OnLocaleChanged0(IEvent e)
    {
        UpdateLabelTexts();
        OnLocaleChanged((String)e.data);
    }
    protected virtual void OnLocaleChanged(String locale)
    {
    }

    private class I18nTextItem
    {
        public readonly Text TextObj;
        public readonly String Code;
        public I18nTextItem(Text textObj, String code)
        {
            TextObj = textObj;
            Code = code;
        }
    }
    /// <summary>
    /// Entries are only ever added, never removed. Binding the same Text twice updates it twice on
    /// each locale change.
    /// </summary>
    private IList<I18nTextItem> _i18NTextItems = new List<I18nTextItem>();

    protected void BindLabelText(Text textObject, String code)
    {
        if (textObject == null) return;
        I18nTextItem item = new I18nTextItem(textObject, code);
        _i18NTextItems.Add(item);
        UpdateLabelTexts(item);
    }
    /// <summary>
    /// Unlike the Component overload, this one looks only at the object's own Text and not at its
    /// children. A missing Text is ignored silently.
    /// </summary>
    protected void BindLabelText(GameObject gameObject, String code)
    {
        if (gameObject == null) return;
        Text textComponent = gameObject.GetComponent<Text>();
        if (textComponent != null)
        {
            BindLabelText(textComponent, code);
            return;
        }
    }
    /// <summary>
    /// Tries three places in order and binds the first Text it finds: the component itself if it is
    /// a Text, a Text on the same object, then one in its children.
    /// </summary>
    protected void BindLabelText(Component component, String code)
    {
        if (component == null) return;
        Text textComponent = component as Text;
        if (textComponent != null)
        {
            BindLabelText(textComponent, code);
            return;
        }
        textComponent = component.GetComponent<Text>();
        if (textComponent != null)
        {
            BindLabelText(textComponent, code);
            return;
        }
        textComponent = component.GetComponentInChildren<Text>();
        if (textComponent != null)
        {
            BindLabelText(textComponent, code);
            return;
        }
    }

    private void UpdateLabelTexts()
    {
        foreach (var item in _i18NTextItems)
        {
            UpdateLabelTexts(item);
        }
    }
    private void UpdateLabelTexts(I18nTextItem text)
    {
        // Skips entries whose Text has been destroyed or whose code StringUtils.HasText rejects.
        if (text == null || text.TextObj == null || !StringUtils.HasText(text.Code)) return;
        text.TextObj.text = getString(text.Code);
    }
}
