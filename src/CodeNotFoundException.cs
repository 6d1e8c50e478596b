/*
 * Exception type that carries only a caller-supplied message.
 */
using System;

namespace Orx.Core
{
    public class CodeNotFoundException : Exception
    {
        public CodeNotFoundException(string message) : base(message)
        {
        }
    }
}
