/*
 * Exception used by the lexer for an unclosed quote or a read past the end of input.
 */
using System;
namespace Mmo.Shell
{
    public class ShellException : Exception
    {
        public ShellException()
        {

        }

        public ShellException(string message) : base(message)
        {

        }

        public ShellException(string message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
