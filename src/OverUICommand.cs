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

        dispatcher.AddListener(Application.OverUI_OverToOtherScreen, OverUI_OverToOtherScreen);
    }

    void OverUI_OverToOtherScreen(IEvent evt)
    {
        dispatcher.Dispatch(Application.UIController_ToOtherScreen, evt.data);
    }
}
