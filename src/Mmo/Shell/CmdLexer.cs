/*
 * Splits a command line into tokens one call at a time, keeping its read position between calls.
 * Whitespace separates tokens, while a double-quoted section keeps its inner spaces and ends the
 * token at its closing quote. Full-width spaces are turned into ordinary spaces first, and
 * backslash escaping is switched off in the constructor.
 */
using System;
using System.Text;
namespace Mmo.Shell
{
    public class CmdLexer
    {

        /// <summary>
        /// Always false here, so backslashes stay ordinary characters.
        /// </summary>
        readonly bool processKeyEsc;
        readonly string text;
        /// <summary>
        /// Index of the last character read; it records where a quote opened so an unclosed quote
        /// can be reported.
        /// </summary>
        private int curcharpos = -1;
        readonly char keyDoubleQ = '"';
        readonly char keyEsc = '\\';

        //current text
        readonly string buff;
        int buffPos;
        char curchar;
        string curident;

        public CmdLexer(string input)
        {
            processKeyEsc = false;
            //convert 全角空格
            input = input.Replace('\u3000', ' ');
            buff = input;
            buffPos = 0;

            
            text = input;
        }


        public string NextIdent() {
            var buff = new System.Text.StringBuilder();
            var escaped = false;
            var doubleQuoted = false;
            var startPos = -1;
            while(HasNext()) {
                Next();
                if(escaped) {
                    buff.Append(curchar);
                    escaped = false;
                    continue;
                }

                if (processKeyEsc && curchar == keyEsc)
                {
                    escaped = true;
                    continue;
                }
                // An opening quote mid-word joins the quoted text to it, so ab"c d" gives ab c d,
                // but the closing quote ends the token at once, so "a"b yields a and then b.
                if (curchar == keyDoubleQ)
                {
                    if (doubleQuoted)
                    {
                        break;
                    }
                    doubleQuoted = true;
                    startPos = curcharpos;
                    continue;
                }

                if (IsWhitespace(curchar))
                {
                    if (doubleQuoted)
                    {
                        buff.Append(curchar);
                        continue;
                    }
                    // Leading whitespace is skipped, so a token never starts with a separator.
                    if (buff.Length <= 0)
                    {
                        continue;
                    }
                    // Previous steps back and rereads the same whitespace character, so the
                    // position ends up unchanged and the next call resumes just after it.
                    Previous();
                    break;
                }

                buff.Append(curchar);
            }

            // Input ended inside quotes, since the last character read is not the closing quote;
            // e.g. for say "hi the second call opens the quote at 4, reads h and i, runs out and
            // throws with startPos 4.
            if (doubleQuoted && curchar != keyDoubleQ)
            {
                throw new ShellException("not found end quotation startPos:" + startPos);
            }

            // No token left becomes null, which the parser takes as the end of input; an empty
            // quoted token ("") is an empty argument.
            if(buff.Length==0 && !doubleQuoted) {
                curident = null;
            } else {
                curident = buff.ToString();
            }
            return curident;
        }

        private char Next()
        {
            if (buffPos < buff.Length)
            {
                curcharpos = buffPos;
                curchar = buff[buffPos++];
                return curchar;
            }
            else
            {
                // NextIdent checks HasNext before every read, so normal lexing does not reach
                // this.
                throw new ShellException("EOF");
            }
        }

        private void Previous()
        {
            buffPos--;
            Next();
        }

        private bool IsWhitespace(char ch)
        {
            return ch == ' ' || ch == '\n' || ch == '\r' || ch == '\t' || ch == '\f' || ch == '\b';
        }

        private bool HasNext() {
            return buffPos < buff.Length;
        }
    }
}
