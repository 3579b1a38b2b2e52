/*
 * Forwards each level-up screen-change request to the UI controller's screen-change event with its
 * data unchanged.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

/// <summary>
/// LevelUpUICommand
/// </summary>
public class LevelUpUICommand : EventCommand
{
    /// Model
    [Inject]
    public Model model { get; set; }

    /// Create Business Logic & Bind EventListener
    public override void Execute()
    {
        // Retain keeps this instance from being released when Execute returns, since its method
        // stays registered as the listener.
        Retain();

        dispatcher.AddListener(Application.LevelUpUI_LevelUpToOtherScreen, LevelUpUI_LevelUpToOtherScreen);

    }

    void LevelUpUI_LevelUpToOtherScreen(IEvent evt)
    {
        dispatcher.Dispatch(Application.UIController_ToOtherScreen, evt.data);
    }
}
