/*
 * Component that keeps a Text in its parent chain in step with a message code and arguments. It
 * gets its accessor and dispatcher by injection or from StrangeIocUtils at Start, and it
 * re-renders on SetParams, SetMessage and each "Setting_LocaleChanged" event.
 */
using System;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine.UI;
using strange.extensions.context.api;


public class I18nedText : MonoBehaviour
{

    public String MessageCode;
    public bool isParamText;
    public object[] MessageArgs;

    [Inject]
    MessageSourceAccessor MessageSourceAccessor {
        get;
        set;
    }

    [Inject(ContextKeys.CONTEXT_DISPATCHER)]
    public IEventDispatcher EventDispatcher {
        get;
        set;
    }

    /// <summary>
    /// Missing injections are filled in from StrangeIocUtils. Until Start runs, the accessor may be
    /// null, so SetParams calls made before then render nothing, and the text only appears here.
    /// </summary>
    void Start()
    {
        if (MessageSourceAccessor == null)
        {
            MessageSourceAccessor = StrangeIocUtils.GetInstance<MessageSourceAccessor>();
        }
        if (EventDispatcher == null)
        {
            EventDispatcher = StrangeIocUtils.GetContextDispatcher();
        }
        if (EventDispatcher != null)
        {
            // Removed again in OnDestroy, so the dispatcher does not call this once the object is
            // destroyed.
            EventDispatcher.AddListener("Setting_LocaleChanged", OnLocaleChanged);
        }
        UpdateText();
    }
    void OnDestroy()
    {
        if (EventDispatcher != null)
        {
            EventDispatcher.RemoveListener("Setting_LocaleChanged", OnLocaleChanged);
        }
    }
    /// <summary>
    /// Keeps the current code and only replaces the arguments before re-rendering.
    /// </summary>
    public void SetParams(params object[] args)
    {
        MessageArgs = args;
        OnLocaleChanged();
    }
    public void SetMessage(String messageCode, params object[] args)
    {
        MessageCode = messageCode;
        MessageArgs = args;
        OnLocaleChanged();
    }
    private void OnLocaleChanged()
    {
        UpdateText();
    }
    private void UpdateText()
    {
        String message = getMessage();
        if (message != null)
        {
            // GetComponentInParent checks this object first, then its parents.
            Text text =GetComponentInParent<Text>();
            if (text != null)
            {
                text.text = message;
            }
        }
    }

    /// <summary>
    /// Returns null, which leaves the text unchanged, when there is no code or no accessor. Args
    /// that are not null win. When args are null, isParamText passes a single space; otherwise no
    /// args are passed. Example: SetMessage(key, null) passes a null array, so it takes one of the
    /// last two branches.
    /// </summary>
    private String getMessage()
    {
        if (StringUtils.HasText(MessageCode) && MessageSourceAccessor != null)
        {
            if (MessageArgs != null )
            {
                return MessageSourceAccessor.GetMessage(MessageCode, MessageArgs);
            }
            else if (isParamText)
            {
                return MessageSourceAccessor.GetMessage(MessageCode, " ");
            }
            else
            {
                return MessageSourceAccessor.GetMessage(MessageCode);
            }
        }
        else
        {
            return null;
        }
    }

}
