/*
 * Forwards each shop screen-change request to the UI controller's screen-change event with the
 * same data.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

/// <summary>
/// ShopUICommand
/// </summary>
public class ShopUICommand : EventCommand
{
    /// Model
    [Inject]
    public Model model { get; set; }

    /// Create Business Logic & Bind EventListener
    public override void Execute()
    {
        // Retain keeps the instance alive after Execute so the listener below keeps firing.
        Retain();

        dispatcher.AddListener(Application.ShopUI_ToOtherScreen, Shop_ShopToOtherScreen);
    }
    void Shop_ShopToOtherScreen(IEvent evt)
    {
        dispatcher.Dispatch(Application.UIController_ToOtherScreen, evt.data);
    }

}
