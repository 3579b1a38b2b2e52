// Stand-in for StrangeIoC's command extension (strange.extensions.command): an event key bound to
// command classes; each dispatch of the key creates, injects and executes them.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.impl;

namespace strange.extensions.command.api
{
    public enum CommandExceptionType
    {
        BAD_CONSTRUCTOR,
        NULL_BINDING
    }

    public interface ICommandBinding
    {
        ICommandBinding To<T>();
        ICommandBinding Once();
    }

    public interface ICommandBinder
    {
        ICommandBinding Bind(object trigger);
    }
}

namespace strange.extensions.command.impl
{
    public class Command
    {
        internal bool retain;
        // Retained commands are held here until they release themselves.
        internal static readonly HashSet<Command> Retained = new HashSet<Command>();

        public virtual void Execute()
        {
        }

        public virtual void Retain()
        {
            retain = true;
            Retained.Add(this);
        }

        /// <summary>
        /// Release here only clears the flag and drops the command from Retained; StrangeIoC's
        /// Command also hands itself back to its command binder, which is what moves a sequence on
        /// to its next command.
        /// </summary>
        public virtual void Release()
        {
            retain = false;
            Retained.Remove(this);
        }
    }

    public class CommandBinding : ICommandBinding
    {
        internal readonly List<Type> commands = new List<Type>();
        internal bool once;

        public ICommandBinding To<T>() { commands.Add(typeof(T)); return this; }
        public ICommandBinding Once() { once = true; return this; }
    }

    public class EventCommandBinder : ICommandBinder
    {
        private readonly Dictionary<object, CommandBinding> bindings = new Dictionary<object, CommandBinding>();
        private readonly CrossContextInjectionBinder injectionBinder;

        internal EventCommandBinder(CrossContextInjectionBinder injectionBinder)
        {
            this.injectionBinder = injectionBinder;
        }

        public ICommandBinding Bind(object trigger)
        {
            CommandBinding binding;
            if (!bindings.TryGetValue(trigger, out binding))
            {
                bindings[trigger] = binding = new CommandBinding();
            }
            return binding;
        }

        internal void Trigger(IEvent evt)
        {
            CommandBinding binding;
            if (!bindings.TryGetValue(evt.type, out binding))
            {
                return;
            }
            if (binding.once)
            {
                bindings.Remove(evt.type);
            }
            foreach (Type type in binding.commands)
            {
                Command command = (Command)Activator.CreateInstance(type);
                injectionBinder.Inject(command, evt);
                command.Execute();
            }
        }
    }
}
