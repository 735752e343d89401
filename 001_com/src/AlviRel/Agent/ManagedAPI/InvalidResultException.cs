/*
 * Carries the given reason unchanged as the exception message.
 */
using System;
using System.Security.Cryptography;

namespace AlviRel.Agent.ManagedAPI
{
    class InvalidResultException : Exception
    {
        public InvalidResultException(string reason) : base(reason) { }
    }
}
