/*
 * Exception whose only constructor passes a message string straight to System.Exception.
 */
using System;

namespace AlviRel.Utils.Wrappers
{
    class NumberFormatException : Exception
    {
        public NumberFormatException(string p) : base(p)
        {
        }
    }
}
