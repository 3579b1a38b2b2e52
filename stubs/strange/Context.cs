// Stand-in for StrangeIoC's contexts (strange.extensions.context): an MVCSContext starts itself at
// construction: core bindings, mapBindings, postBindings (mediating every View under the context
// view), then ContextEvent.START on the context dispatcher.
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
    public interface IContext
    {
    }

    public enum ContextKeys
    {
        CONTEXT,
        CONTEXT_VIEW,
        CONTEXT_DISPATCHER,
        CROSS_CONTEXT_DISPATCHER
    }

    public enum ContextEvent
    {
        START,
        SWITCH,
        REMOVE
    }

    [System.Flags]
    public enum ContextStartupFlags
    {
        AUTOMATIC = 0,
        MANUAL_MAPPING = 1,
        MANUAL_LAUNCH = 2
    }
}

namespace strange.extensions.context.impl
{
    public class ContextView : MonoBehaviour
    {
        public IContext context { get; set; }
    }

    public class Context : IContext
    {
        public static IContext firstContext;

        protected MonoBehaviour contextView;

        public Context(MonoBehaviour view, ContextStartupFlags flags)
        {
            if (firstContext == null)
            {
                firstContext = this;
            }
            contextView = view;
            addCoreComponents();
            if ((flags & ContextStartupFlags.MANUAL_MAPPING) == 0)
            {
                mapBindings();
                postBindings();
                if ((flags & ContextStartupFlags.MANUAL_LAUNCH) == 0)
                {
                    Launch();
                }
            }
        }

        protected virtual void addCoreComponents()
        {
        }

        protected virtual void mapBindings()
        {
        }

        protected virtual void postBindings()
        {
        }

        public virtual void Launch()
        {
        }
    }

    public class CrossContext : Context
    {
        public ICrossContextInjectionBinder injectionBinder { get; set; }

        public CrossContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
        {
        }

        protected override void addCoreComponents()
        {
            injectionBinder = new CrossContextInjectionBinder();
        }
    }

    public class MVCSContext : CrossContext
    {
        public ICommandBinder commandBinder { get; set; }
        public IMediationBinder mediationBinder { get; set; }

        public MVCSContext(MonoBehaviour view) : this(view, ContextStartupFlags.AUTOMATIC)
        {
        }

        public MVCSContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
        {
        }

        protected override void addCoreComponents()
        {
            base.addCoreComponents();
            CrossContextInjectionBinder binder = (CrossContextInjectionBinder)injectionBinder;
            EventCommandBinder commands = new EventCommandBinder(binder);
            commandBinder = commands;
            mediationBinder = new MediationBinder(binder);
            EventDispatcher contextDispatcher = new EventDispatcher();
            contextDispatcher.trigger = commands.Trigger;
            injectionBinder.Bind<GameObject>().ToValue(contextView.gameObject).ToName(ContextKeys.CONTEXT_VIEW);
            // Only these two named values and the unnamed dispatcher are bound here; StrangeIoC's
            // MVCSContext also binds the context under ContextKeys.CONTEXT, its binders and a
            // cross-context dispatcher, so asking for those throws in this stub.
            injectionBinder.Bind<IEventDispatcher>().ToValue(contextDispatcher).ToName(ContextKeys.CONTEXT_DISPATCHER);
            // Unnamed, a new dispatcher per injection: each View gets its own bus.
            injectionBinder.Bind<IEventDispatcher>().To<EventDispatcher>();
        }

        // Mediates every View under the context view, active or not.
        protected override void postBindings()
        {
            MediationBinder mediation = (MediationBinder)mediationBinder;
            foreach (View view in contextView.GetComponentsInChildren<View>(true))
            {
                if (!view.registeredWithContext)
                {
                    mediation.Mediate(view);
                }
            }
        }

        public override void Launch()
        {
            injectionBinder.GetInstance<IEventDispatcher>(ContextKeys.CONTEXT_DISPATCHER).Dispatch(ContextEvent.START);
        }
    }
}
