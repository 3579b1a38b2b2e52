/*
 * Keeps two settings listeners alive: a get request makes SettingManager send every item, and a
 * set request passes a type and value pair to SettingManager.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

/// <summary>
/// 设置界面命令处理
/// </summary>
public class SettingCommand : EventCommand
{
    [Inject]
    public SettingManager SettingManager { get; set; }

    public override void Execute()
    {
        Retain();

        dispatcher.AddListener(Application.Setting_GetItemValuesReq, Setting_GetItemValues);

        // Keyed by a literal string, unlike the constant key above.
        dispatcher.AddListener("Setting_SetItemValueReq", Setting_SetItemValue);

        Debug.Log(string.Format("[Setting] SettingCommand Initialized."));
    }

    void Setting_GetItemValues(IEvent e)
    {
        Debug.Log(string.Format("[Setting] Setting_GetItemValues"));
        SettingManager.SendSettingItems();
    }

    void Setting_SetItemValue(IEvent e)
    {
        Debug.Log(string.Format("[Setting] Setting_SetItemValue {0}", e.data.NullSafeToString(true)));
        // e.data must be an object[] with a SettingItemType first and the new value second; any
        // other shape throws here or on the lines below.
        var datas = (object[])e.data;
        var itemType = (SettingItemType)datas[0];
        var value = datas[1];
        SettingManager.SetItemValue(itemType, value);
    }

}
