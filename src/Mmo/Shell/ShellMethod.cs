/*
 * Marks a method as a shell command; Key, when set, replaces the method name as the command name.
 */
using System;
namespace Mmo.Shell
{
    public class ShellMethod : Attribute
    {
        public string Key {get; set;}
		public ShellMethod()
        {
        }
        public ShellMethod(string key)
        {
            Key = key;
        }

    }
}
