/*
 * Defines an exception whose message is passed straight to System.Exception.
 */
using System;

namespace AlviRel.Utils.Wrappers
{
    class NumberFormatException : System.Exception
    {
        public NumberFormatException(string p) : base(p)
        {
        }
    }
}
