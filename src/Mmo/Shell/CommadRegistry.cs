/*
 * Maps command names to the method and object that handle them. Register rejects a second
 * registration under a name already taken, and ListCommands exposes the live dictionary rather
 * than a copy, which Shell keeps as its lookup table.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
namespace Mmo.Shell
{
    public class ConfigurableCommandRegistry
    {
        private IDictionary<string, MethodTarget> commands = new Dictionary<string, MethodTarget>();

        public IDictionary<string, MethodTarget> ListCommands {
            get { return this.commands;}
        }

        public void Register(string name,  MethodTarget target) {
            if (this.commands.ContainsKey(name))
            {
                var existing = commands[name];
                // The message names both the new and the existing target, and the first
                // registration stays in place.
                throw new ArgumentException(string.Format("Illegal registration for command '{0}': " +
                        "Attempt to register both '{1}' and '{2}'",
                        name, target, existing));
            }
            // Keys use the dictionary's default case-sensitive string comparison, so Help and help
            // are different commands.
            this.commands[name] = target;
        }
    }

    public class MethodTarget {
        private MethodInfo _method;
        /// <summary>
        /// The instance the method is invoked on; reflection ignores it for static methods.
        /// </summary>
        private Object _bean;

        public static MethodTarget Of(MethodInfo method, Object bean) {
            return new MethodTarget(method, bean);
        }

        public MethodInfo Method {
            set { _method = value;}
            get {return _method;}
        }

        public Object Bean {
            set { _bean = value;}
            get {return _bean;}
        }

        public MethodTarget(MethodInfo method, Object bean) {
            _method = method;
            _bean = bean;
        }
    }
}
