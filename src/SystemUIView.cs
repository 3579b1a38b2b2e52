/*
 * Holds an injected event dispatcher; Init has an empty body.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

public class SystemUIView : View
{
    [Inject]
    public IEventDispatcher dispatcher { get; set; }

    internal void Init()
    {

    }
}
