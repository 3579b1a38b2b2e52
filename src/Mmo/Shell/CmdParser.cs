/*
 * Turns an input line into a Cmd. The lexer yields tokens until it returns null, the first token
 * becomes the name, and the rest become arguments once every token starting with a dash is
 * dropped. A line with no tokens gives null instead of a Cmd.
 */
using System;
using System.Collections.Generic;
namespace Mmo.Shell
{
    public class CmdParser
    {

        readonly string shortOptionPrefix = "-";
        readonly string longOptionPrefix = "--";
        readonly string longOptionDelimiter = "=";

        public Cmd Parse(string input)
        {
            if (input == null)
            {
                throw new NullReferenceException("input null");
            }

            var lexer = new CmdLexer(input);
            var items = new List<string>();
            while (true)
            {
                var ident = lexer.NextIdent();
                if (ident == null)
                {
                    break;
                }
                items.Add(ident);
            }

            if (items.Count == 0)
            {
                return null;
            }

            string name = items[0];
            // GetRange(1, Count-1) is valid for a single token too, giving an empty argument list.
            var args = items.GetRange(1, items.Count - 1);


            var arguments = ParseArguments(args);
            return new Cmd(input, name, arguments);

        }

        private CmdArguments ParseArguments(List<string> items)
        {
            var args = new List<string>();

            foreach (var item in items)
            {
                // A dash prefix also covers the double dash, so give 5 -q gold yields arguments
                // [5, gold], later positions shift down, and a negative number such as -3 is
                // dropped as well.
                if (!item.StartsWith(longOptionPrefix) && !item.StartsWith(shortOptionPrefix))
                {
                    args.Add(item);
                }
            }

            return new CmdArguments(args);
        }
    }
}
