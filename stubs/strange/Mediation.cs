// Stand-in for StrangeIoC's mediation extension (strange.extensions.mediation): a View type bound to
// Mediator types; mediating a view injects it and adds its mediators to the same object.
using System;
using System.Collections.Generic;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.api
{
    public interface IMediationBinding
    {
        IMediationBinding To<T>();
    }

    public interface IMediationBinder
    {
        IMediationBinding Bind<T>();
    }
}

namespace strange.extensions.mediation.impl
{
    public class View : MonoBehaviour
    {
        internal bool registeredWithContext;
        internal readonly List<Mediator> mediators = new List<Mediator>();

        protected virtual void Awake()
        {
            Register();
        }

        protected virtual void Start()
        {
            Register();
        }

        // Finds a context up the parents, else the first context, and is mediated by it.
        private void Register()
        {
            if (registeredWithContext || Context.firstContext == null)
            {
                return;
            }
            ContextView contextView = GetComponentInParent<ContextView>();
            MVCSContext context = (contextView != null ? contextView.context : null) as MVCSContext ?? Context.firstContext as MVCSContext;
            if (context != null)
            {
                ((MediationBinder)context.mediationBinder).Mediate(this);
            }
        }

        protected virtual void OnDestroy()
        {
            foreach (Mediator mediator in mediators)
            {
                mediator.OnRemove();
            }
        }

        public virtual void ShowVisible(bool visible)
        {
            gameObject.SetActive(visible);
        }
    }

    public class Mediator : MonoBehaviour
    {
        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }

    public class EventMediator : Mediator
    {
        [Inject(strange.extensions.context.api.ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }
    }

    public class MediationBinding : IMediationBinding
    {
        internal readonly List<Type> mediators = new List<Type>();

        public IMediationBinding To<T>() { mediators.Add(typeof(T)); return this; }
    }

    public class MediationBinder : IMediationBinder
    {
        private readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();
        private readonly CrossContextInjectionBinder injectionBinder;

        internal MediationBinder(CrossContextInjectionBinder injectionBinder)
        {
            this.injectionBinder = injectionBinder;
        }

        public IMediationBinding Bind<T>()
        {
            MediationBinding binding;
            if (!bindings.TryGetValue(typeof(T), out binding))
            {
                bindings[typeof(T)] = binding = new MediationBinding();
            }
            return binding;
        }

        internal void Mediate(View view)
        {
            view.registeredWithContext = true;
            injectionBinder.Inject(view);
            MediationBinding binding;
            if (!bindings.TryGetValue(view.GetType(), out binding))
            {
                return;
            }
            foreach (Type type in binding.mediators)
            {
                Mediator mediator = (Mediator)view.gameObject.AddComponent(type);
                view.mediators.Add(mediator);
                // Here the view fills every unnamed [Inject] property its type fits, base types
                // such as MonoBehaviour included; StrangeIoC binds the view only under its own
                // type or the abstraction named for it.
                injectionBinder.Inject(mediator, view);
                mediator.OnRegister();
            }
        }
    }
}
