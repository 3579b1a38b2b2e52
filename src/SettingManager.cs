/*
 * Reads and writes the locale, sound effect and sound music settings through the injected Model,
 * and broadcasts them on the context dispatcher. Initialize runs after injection and loads the
 * stored locale into LocaleContextHolder. Each SetItemValue that changes a value ends by
 * dispatching the full item list, so listeners get every setting, not only the changed one.
 */
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;


public class SettingManager
{
    #region Inject

    [Inject]
    public Model Model { get; set; }

    [Inject(ContextKeys.CONTEXT_DISPATCHER)]
    public IEventDispatcher EventDispatcher { get; set; }

    [Inject]
    public GameProperties GameProperties { get; set; }

    #endregion

    /// <summary>
    /// Sets which settings GetSettingItems reports, and in what order.
    /// </summary>
    private static SettingItemType[] AllTypes = {
        SettingItemType.SettingLocale,
        SettingItemType.SoundEffect,
        SettingItemType.SoundMusic
    };

    [PostConstruct]
    public void Initialize()
    {
        // 先设置一个默认值在初始化
        LocaleContextHolder.SetLocale(GameProperties.DefaultLocale);
        LocaleContextHolder.SetLocale(Model.GetLocale());
        Debug.Log($"[Setting] SettingManager Initialized. DefaultLocale {GameProperties.DefaultLocale}");
    }

    public void SendSettingItems()
    {
        EventDispatcher.Dispatch("Setting_ItemValues", GetSettingItems());
    }

    public IEnumerable<SettingItem> GetSettingItems()
    {
        List<SettingItem> settingItems = new List<SettingItem>();
        foreach (SettingItemType type in AllTypes)
        {
            settingItems.Add(new SettingItem(type, GetItemValue(type)));
        }

        return settingItems;
    }

    public object GetItemValue(SettingItemType type)
    {
        switch (type)
        {
            case SettingItemType.SoundMusic:
                return Model.GetSoundMusicVolume();
            case SettingItemType.SoundEffect:
                return Model.GetSoundEffectVolume();
            case SettingItemType.SettingLocale:
                return Model.GetLocale();
        }

        // Any type outside the three handled cases yields an empty string, not null.
        return "";
    }

    public void SetItemValue(SettingItemType type, object value)
    {
        var oldValue = GetItemValue(type);
        // An unchanged value skips both the write and the broadcast. Equals on boxed values
        // compares the runtime type as well as the value.
        if (oldValue != null && oldValue.Equals(value))
        {
            return;
        }

        switch (type)
        {
            case SettingItemType.SoundMusic:
                // value must be a boxed double here; a boxed float or int fails this cast with
                // InvalidCastException.
                Model.SetSoundMusicVolume((double)value);
                break;
            case SettingItemType.SoundEffect:
                Model.SetSoundEffectVolume((double) value);
                break;
            case SettingItemType.SettingLocale:
                string strValue = (string) value; 
                Debug.Log($"[Setting] locale = {strValue}");
                Model.SetLocale(strValue);
                // The Model, the locale holder and the locale listeners are updated in that order,
                // all before the general item broadcast below.
                LocaleContextHolder.SetLocale(strValue);
                EventDispatcher.Dispatch("Setting_LocaleChanged", value);
                break;
        }

        SendSettingItems();
    }
}
