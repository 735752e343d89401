/*
 * Defines the configuration failure exception. The Exception-only constructor keeps just the
 * message of the wrapped exception, not the exception itself as InnerException.
 */
using System;

namespace com.alvirel.ee.agent.configuration.impl
{

    public class ConfigException : Exception
    {
        public ConfigException()
        {
        }

        public ConfigException(string message, Exception cause) : base(message, cause)
        {
        }

        public ConfigException(string message) : base(message)
        {
        }

        public ConfigException(Exception throwable) : base(throwable.Message)
        {
        }
    }
}
