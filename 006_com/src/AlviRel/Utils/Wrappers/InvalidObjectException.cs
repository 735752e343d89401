/*
 * Exception type derived from NotImplementedException, created only without a message or an inner
 * exception.
 */
using System;

namespace AlviRel.Utils.Wrappers
{
    class InvalidObjectException : NotImplementedException
    {
        public InvalidObjectException() {
        }
    }
}
