/*
 * Runs typed console commands. Initialize subscribes to the debug log view's command event and
 * lets the registrar fill a fresh registry, whose table it keeps. Each line is parsed, its name
 * looked up, its arguments converted to the handler's parameter types and the handler invoked by
 * reflection. The result, a caught exception or the NoInput marker is then logged. Input that
 * arrives before Initialize finds an empty table, so every name is reported as not found.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
namespace Mmo.Shell
{
    public class Shell
    {
        /// <summary>
        /// A unique object compared by reference to mark null, blank or unknown input.
        /// </summary>
        public static readonly Object NoInput = new Object();

        public MethodTargetRegistrar Registrar { get; set; }

        public void Initialize() {
            DebugLogView.GmCommandReceived+= OnInput;

            var registry = new ConfigurableCommandRegistry();
            if(Registrar != null) {
                // Registrar is invoked as a delegate with the registry; when it is null the table
                // stays empty.
                Registrar(registry);
            }
            this.methodTargets = registry.ListCommands;
        }

        public void OnInput(string input) {
            var evaluated = Evaluate(input);
            if (evaluated == NoInput) {
                UnityEngine.Debug.Log(string.Format("[Shell] Evaluate no input."));
                return;
            }

            var exception = evaluated as Exception;
            if (exception != null)
            {
                UnityEngine.Debug.Log(string.Format("[Shell] Evaluate cmd error {0}.", exception.Message));
            }
            else
            {
                UnityEngine.Debug.Log(string.Format("[Shell] Evaluate {0}.", evaluated));
            }
        }

        private object Evaluate(String input)
        {
            if (input == null)
            {
                return NoInput;
            }

            var cmdParser = new CmdParser();
            // Lexer errors such as an unclosed quote are returned, and OnInput logs them as an
            // error result.
            Cmd cmd;
            try
            {
                cmd = cmdParser.Parse(input);
            }
            catch (ShellException e)
            {
                return e;
            }

            if(cmd == null) {
                return NoInput;
            }

            if (!this.methodTargets.ContainsKey(cmd.Name))
            {
                UnityEngine.Debug.Log(string.Format("[Shell] Not found cmd handler {0} -- {1}", cmd.Name, input));
                return NoInput;
            }

            var handler = this.methodTargets[cmd.Name];

            Object result;
            try
            {
                var method = handler.Method;
                var args = ResolveArgs(method, cmd);
                // Invoke wraps an exception thrown by the handler in TargetInvocationException, so
                // the logged message is the wrapper's.
                result = method.Invoke(handler.Bean, args);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(string.Format("[Shell] Invoke Error {0}", e));
                // The exception is returned rather than rethrown, and OnInput logs it as an error
                // result.
                return e;
            }
            return result;
        }

        private Object[] ResolveArgs(MethodInfo method, Cmd cmd) {
            var ps = method.GetParameters();
            var result = new Object[ps.Length];

            for (int i = 0; i < result.Length; i++)
            {
                var p = ps[i];
                // Missing arguments leave the slot null, and Invoke passes a zero value for a null
                // value-type argument; e.g. handler (int a, int b) given only 5 runs with a 5 and
                // b 0. Extra arguments are ignored.
                if(!cmd.Arguments.Has(i)) {
                    continue;
                }

                try {
                    result[i] = ConvertUtils.ConvertTo(cmd.Arguments.Get(i), p.ParameterType);
                } catch(Exception e) {
                    UnityEngine.Debug.LogError(string.Format("[Shell] Parse Arg Error {0}", e));
                    // A bad argument stops the command: Evaluate reports it and the handler does
                    // not run.
                    throw;
                }
            }
            
            return result;
        }

        

        private IDictionary<string, MethodTarget> methodTargets = new Dictionary<string, MethodTarget>();
    }
}
