using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.util.org.apache.log4j;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
  ///<summary>Holds static methods that are specifically for the CustomLoggerInterceptor class, abstracted out to keep LOC lower.</summary>
  public class CustomLoggerInterceptorHelper {
	  /// <summary>
	  /// Nonzero start value for a multiplicative hash, so leading zero-hash parts still change the
	  /// result.
	  /// </summary>
	  internal static int getInitialHashValue()
	  {
	    int value = 23;
	    return value;
	  }
    internal sealed class NameHolder {
      internal System.String name;
      internal NameHolder() { }
    }
  }
}
