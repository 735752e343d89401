/*
 * Defines an exception type deriving from NotImplementedException, created only without a message.
 */
using System;

namespace AlviRel.Utils.Wrappers
{
    class InvalidObjectException : NotImplementedException
    {
        public InvalidObjectException() : base()
        {

        }
    }
}
