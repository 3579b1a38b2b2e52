// Stand-in for StrangeIoC's injector (strange.extensions.injector, strange.framework): bindings by
// type and name, To/ToValue/ToSingleton/ToName, property injection by the project's [Inject] and
// [PostConstruct] attributes (src/SystemDeclare.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.injector.api;

namespace strange.framework.api
{
    public interface IInstanceProvider
    {
        T GetInstance<T>();
    }
}

namespace strange.extensions.injector.api
{
    public enum InjectionBindingScope
    {
        SINGLE_CONTEXT,
        CROSS_CONTEXT
    }

    public interface IInjectionBinding
    {
        IInjectionBinding To<T>();
        IInjectionBinding ToValue(object o);
        IInjectionBinding ToSingleton();
        IInjectionBinding ToName(object name);
    }

    public interface IInjectionBinder : strange.framework.api.IInstanceProvider
    {
        IInjectionBinding Bind<T>();
        T GetInstance<T>(object name);
    }

    public interface ICrossContextInjectionBinder : IInjectionBinder
    {
    }
}

namespace strange.extensions.injector.impl
{
    public class InjectionBinding : IInjectionBinding
    {
        internal Type key;
        internal Type concrete;
        internal object name;
        internal object value;
        internal bool hasValue;
        internal bool singleton;

        public IInjectionBinding To<T>() { concrete = typeof(T); return this; }
        public IInjectionBinding ToValue(object o) { value = o; hasValue = true; singleton = true; return this; }
        public IInjectionBinding ToSingleton() { singleton = true; return this; }
        public IInjectionBinding ToName(object n) { name = n; return this; }
    }

    public class CrossContextInjectionBinder : ICrossContextInjectionBinder
    {
        // The newest binding of a key (type and name) wins, so binding a key again replaces it.
        private readonly List<InjectionBinding> bindings = new List<InjectionBinding>();

        public IInjectionBinding Bind<T>()
        {
            InjectionBinding binding = new InjectionBinding { key = typeof(T), concrete = typeof(T) };
            bindings.Add(binding);
            return binding;
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T), null);
        }

        public T GetInstance<T>(object name)
        {
            return (T)GetInstance(typeof(T), name);
        }

        internal object GetInstance(Type type, object name)
        {
            InjectionBinding binding = bindings.LastOrDefault(b => b.key == type && Equals(b.name, name));
            if (binding == null)
            {
                // StrangeIoC throws its own InjectionException for a missing binding; this stub
                // throws InvalidOperationException.
                throw new InvalidOperationException("[Inject] no binding for " + type + (name == null ? "" : " named " + name));
            }
            if (binding.hasValue)
            {
                return binding.value;
            }
            // Only a public parameterless constructor works here; StrangeIoC can also fill
            // constructor parameters from its bindings.
            object instance = Activator.CreateInstance(binding.concrete);
            if (binding.singleton)
            {
                // Cached before its properties are filled, so two singletons may refer to each other.
                binding.value = instance;
                binding.hasValue = true;
            }
            Inject(instance);
            return instance;
        }

        // Fills every [Inject] property (an unnamed one from the extras first, by assignability),
        // then runs the [PostConstruct] methods.
        internal void Inject(object target, params object[] extras)
        {
            foreach (PropertyInfo property in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                Inject attribute = property.GetCustomAttribute<Inject>(true);
                if (attribute == null || !property.CanWrite)
                {
                    continue;
                }
                object extra = attribute.name == null ? extras.FirstOrDefault(e => property.PropertyType.IsInstanceOfType(e)) : null;
                property.SetValue(target, extra ?? GetInstance(property.PropertyType, attribute.name));
            }
            foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.GetCustomAttribute<PostConstruct>(true) != null)
                .OrderBy(m => m.GetCustomAttribute<PostConstruct>(true).priority))
            {
                method.Invoke(target, null);
            }
        }
    }
}
