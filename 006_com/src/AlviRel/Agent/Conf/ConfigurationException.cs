/*
 * Exception type for configuration errors, with an optional inner exception carrying the cause.
 */
using System;

namespace AlviRel.Agent.Conf
{
  internal class ConfigurationException : Exception
  {
    public ConfigurationException (string message) : base (message)
    {
    }

    public ConfigurationException (string message, Exception inner) : base (message, inner)
    {
    }
  }
}
