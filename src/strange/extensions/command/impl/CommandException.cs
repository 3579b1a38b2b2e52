/*
 * An exception that carries a CommandExceptionType with its message so catchers can tell failure
 * kinds apart; the parameterless constructor leaves type at its default value.
 */
using System;
using strange.extensions.command.api;

namespace strange.extensions.command.impl
{
    public class CommandException : Exception
    {
        public CommandExceptionType type { get; set; }
        public CommandException()
        {
            
        }

        public CommandException(string message, CommandExceptionType exceptionType) : base(message)
        {
            type = exceptionType;
        }
    }
}
