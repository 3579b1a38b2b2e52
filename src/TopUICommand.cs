/*
 * Relays fly-effect requests to the top UI's fly-effect event, data unchanged.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;


/// <summary>
/// TopUICommand
/// </summary>
public class TopUICommand : EventCommand
{
    /// Model
    [Inject]
    public Model model { get; set; }

    /// Create Business Logic & Bind EventListener
    public override void Execute()
    {
        Retain();

        dispatcher.AddListener(Application.TopUI_Command_FlyEffect, FlyEffect);

    }

    void FlyEffect(IEvent evt)
    {
        // Uses a different event than the one listened to, so FlyEffect is not re-entered.
        dispatcher.Dispatch(Application.TopUI_FlyEffect, evt.data);
    }
}
