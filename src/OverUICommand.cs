/*
 * Forwards each game-over screen-change request, data unchanged, to the UI controller's
 * screen-change event.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

/// <summary>
/// OverUICommand
/// </summary>
public class OverUICommand : EventCommand
{
    /// Model
    [Inject]
    public Model model { get; set; }

    /// Create Business Logic & Bind EventListener
    public override void Execute()
    {
        Retain();

        // Listens on the enum name as a string, so senders must dispatch that string, not the enum
        // value.
        dispatcher.AddListener(OverUIEvent.OverUI_OverToOtherScreen.ToString(), OverUI_OverToOtherScreen);
    }

    void OverUI_OverToOtherScreen(IEvent evt)
    {
        dispatcher.Dispatch(UIEvent.UIController_ToOtherScreen, evt.data);
    }
}
