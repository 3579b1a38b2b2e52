/*
 * Holds one parsed command line: the raw text, the command name and its positional arguments.
 * CmdArguments keeps the given list itself rather than a copy; Has tests bounds and Get throws on
 * an out-of-range index.
 */
using System;
using System.Collections.Generic;
namespace Mmo.Shell
{
    public class Cmd
    {
        public string Text;
        public string Name;
        public CmdArguments Arguments;

        public Cmd(string text, string name, CmdArguments arguments)
        {
            Text = text;
            Name = name;
            Arguments = arguments;
        }
    }

    public class CmdArguments
    {
        private List<string> _items;

        public CmdArguments(List<string> items)
        {
            _items = items;
        }

        public string Get(int index)
        {
            CheckIndex(index);
            return _items[index];
        }

        private void CheckIndex(int index)
        {
            // Valid indices run from 0 to Count-1, so with an empty list every index fails.
            if (index < 0 || index > _items.Count - 1)
            {
                throw new Exception("index error:" + index);
            }
        }

        /// <summary>
        /// Shell calls this first to skip parameters that have no matching argument instead of
        /// letting Get throw.
        /// </summary>
        public bool Has(int index)
        {
            return index > -1 && index < _items.Count;
        }

        public override string ToString()
        {
            return "[items=" + ObjectUtils.NullSafeToString(_items, true) + "]";
        }

    }
}
