/*
 * Holds the names that identify the agent's kernel services, one public string per service. Each
 * value comes from a call to we.o with three integer arguments, made once when the class is first
 * initialized. Because the fields are static readonly, they cannot be reassigned after that.
 */
using System;
using com.alvirel.ee.transactiondefinition.config.xml.http.servlet;
namespace com.alvirel.ee.agent.appagent.kernel.spi
{



	public class AgentServiceNames
	{
		/// <summary>
		/// Every field follows the same pattern, so a new service name is another static readonly
		/// field set by a we.o call.
		/// </summary>
		public static readonly String TRANSACTION_MONITORING_SERVICE_NAME = we.o(737616032, 6, 14);
		public static readonly String SNAPSHOT_SERVICE_NAME = we.o(737616004, 3, 11);
		public static readonly String BCI_ENGINE_SERVICE_NAME = we.o(737615987, 6, 2);
		public static readonly String JMX_SERVICE_NAME = we.o(737615968, 1, 14);
		public static readonly String AGENT_DIAGNOSTIC_SERVICE = we.o(737615983, 3, 8);
		public static readonly String JAVA_16_AGENT_SERVICE = we.o(737615950, 4, 10);
		public static readonly String OBJECT_MONITORING_SERVICE = we.o(737615934, 7, 7);
		public static readonly String CLRMETRICS_SERVICE = we.o(737615894, 1, 6);
		public static readonly String DEBUG_LOGGING_SERVICE = we.o(737615884, 7, 5);
		public static readonly String LOGUPLOADERSERVICE_SERVICE = we.o(737616888, 5, 0);
		public static readonly String AGENTOPERATION_SERVICE = we.o(737616852, 4, 8);
		public static readonly String AGENT_PROXY_SERVICE = we.o(737616844, 4, 10);
		public static readonly String METRIC_SERVICE = we.o(737616824, 4, 12);
		public static readonly String DYNAMIC_SERVICE = we.o(737616808, 4, 12);
	}

}
