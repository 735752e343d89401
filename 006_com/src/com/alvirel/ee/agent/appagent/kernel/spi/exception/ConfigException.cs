/*
 * Exception for configuration errors. The constructor taking only an exception keeps its message
 * but does not set it as the inner exception.
 */
using System;

namespace com.alvirel.ee.agent.appagent.kernel.spi.exception
{
   
  internal class ConfigException : Exception
  {
    public ConfigException()
    {
    }

    public ConfigException(string s) : base(s)
    {
    }
    
    public ConfigException(string s, Exception throwable)
      : base(s, throwable)
    {
    }

    public ConfigException(Exception throwable) : base(throwable.Message)
    {
    }
  }

}
