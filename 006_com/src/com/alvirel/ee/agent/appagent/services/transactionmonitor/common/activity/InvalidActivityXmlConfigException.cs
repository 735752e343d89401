/*
 * Signals an invalid custom activity XML configuration. The two-argument constructor keeps the
 * underlying cause as the inner exception.
 */
using System;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
  internal class InvalidActivityXmlConfigException : Exception
  {
    public InvalidActivityXmlConfigException(System.String msg) : base(msg)
    {
    }

    internal InvalidActivityXmlConfigException(System.String reason, Exception e) : base(reason, e)
    {
    }
  }
}
