/*
 * Registers every public method marked with ShellMethod on each added object as a command, named
 * by the attribute's Key or else by the method name. Objects must be added before Register runs,
 * and two methods resolving to the same name make the registry throw.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
namespace Mmo.Shell
{
    public class StandardMethodTargetRegistrar : IMethodTargetRegistrar
    {
        private IList<object> commandBeans = new List<object>();

        public void AddCommandBean(Object commandBean) {
            commandBeans.Add(commandBean);
        }

        public void Register(ConfigurableCommandRegistry registry)
        {
            foreach (var bean in commandBeans)
            {
                ReflectionUtils.DoWithMethods(bean.GetType(), method => {
                    // The filter below has already ensured the attribute exists, so Key can be
                    // read without a null check.
                    var name = ReflectionUtils.GetCustomAttribute<ShellMethod>(method).Key;
                    if(string.IsNullOrEmpty(name)) {
                        name = method.Name;
                    }
                    var target = new MethodTarget(method, bean);
                    registry.Register(name, target);
                }, method => {
                    return ReflectionUtils.GetCustomAttribute<ShellMethod>(method) != null;
                });
            }
        }
    }
}
