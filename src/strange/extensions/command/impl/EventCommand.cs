/*
 * A Command that receives the context's event dispatcher and the event being handled through
 * property injection, so the command body can read the event and dispatch further ones.
 */
using strange.extensions.command.api;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.command.impl
{
    /// EventCommand is a sibling to Command which is specifically tuned for handling events.<br />
    ///
    /// EventCommand contains a reference to the event being handled. The reference is injected
    /// by the binder.
    public class EventCommand : Command
    {
        /// The active IEventDispatcher
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        /// The IEvent being handled
        [Inject]
        public IEvent evt { get; set; }

        /// <summary>
        /// Both overrides only forward to Command, so retaining and releasing behave exactly as in
        /// the base class.
        /// </summary>
        public override void Retain()
        {
            base.Retain();
        }

        public override void Release()
        {
            base.Release();
        }
    }
}
