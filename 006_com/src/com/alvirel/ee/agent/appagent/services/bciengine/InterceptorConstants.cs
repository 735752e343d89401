/*
 * Defines the string constants that label interceptor kinds, such as entry, exit, diagnostic and
 * cleanup, going by the field names. Each one is a static readonly string set once when the class
 * is first initialized. Most come directly from a we.o call with three integer arguments. One is
 * built by joining another constant with a second computed string.
 */
using System;
using com.alvirel.ee.transactiondefinition.config.xml.http.servlet;
namespace com.alvirel.ee.agent.appagent.services.bciengine
{


	public class InterceptorConstants
	{
		public static readonly String CASSANDRA_EXIT_PREFIX = we.o(737616761, 2, 6);
		public static readonly String CUSTOM_ENTRY_PREFIX = we.o(737616747, 2, 1);
		public static readonly String DATA_PREFIX = we.o(737616728, 1, 11);
		/// <summary>
		/// Static field initializers run in the order they are written, so DATA_PREFIX is already
		/// assigned when this line runs. If DATA_PREFIX were moved below this field, it would still
		/// be null here, and the concatenation would yield only the ty.j result.
		/// </summary>
		public static readonly String EUM_PREFIX = DATA_PREFIX + com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 9, 3, 1277669847);
		public static readonly String DIAG_BT = we.o(737616710, 7, 5);
		public static readonly String DIAG_MEM = we.o(737616389, 4, 10);
		public static readonly String DIAG_SNAPSHOT = we.o(737616398, 3, 13);
		public static readonly String EJB_ENTRY_PREFIX = we.o(737619333, 1, 6);
		public static readonly String ENTRY_FORK = we.o(737619313, 6, 10);
		public static readonly String ENTRY_PREFIX = we.o(737619303, 0, 7);
		public static readonly String EXIT_PREFIX = we.o(737619311, 1, 11);
		public static readonly String HTTP_EXIT_PREFIX = we.o(737619284, 2, 15);
		public static readonly String JDBC_EXIT_PREFIX = we.o(737619273, 8, 13);
		public static readonly String JMS_ENTRY_PREFIX = we.o(737619274, 6, 10);
		public static readonly String JMS_EXIT_PREFIX = we.o(737619262, 1, 2);
		public static readonly String LOGGER_PREFIX = we.o(737619243, 0, 8);
		public static readonly String MULE = we.o(737619218, 3, 9);
		public static readonly String MULE_EXIT = we.o(737619229, 4, 7);
		public static readonly String POJO_ENTRY_PREFIX = we.o(737619200, 4, 7);
		public static readonly String LOCAL_POJO_ENTRY_PREFIX = we.o(737619188, 2, 13);
		public static readonly String SERVLET_ENTRY_PREFIX = we.o(737619179, 1, 0);
		public static readonly String SOAP_EXIT_PREFIX = we.o(737619167, 6, 9);
		public static readonly String CUSTOM_EXIT_PREFIX = we.o(737619143, 3, 8);
		public static readonly String SPRING_ENTRY_PREFIX = we.o(737619122, 4, 2);
		public static readonly String SPRING_EXIT_PREFIX = we.o(737619107, 5, 8);
		public static readonly String SPRING_INTEGRATION_EXIT_PREFIX = we.o(737619091, 4, 0);
		public static readonly String SPRING_INTEGRATION_ENTRY_PREFIX = we.o(737619076, 0, 2);
		public static readonly String STRUTS_ENTRY_PREFIX = we.o(737619064, 0, 9);
		public static readonly String SYNAPSE_ENTRY_PREFIX = we.o(737619048, 0, 5);
		public static readonly String THRIFT_ENTRY_PREFIX = we.o(737619947, 0, 5);
		public static readonly String THRIFT_EXIT_PREFIX = we.o(737619923, 8, 11);
		public static readonly String WEBSERVICE_ENTRY_PREFIX = we.o(737619722, 4, 9);
		public static readonly String WEBSOCKET_ENTRY_PREFIX = we.o(737619694, 2, 15);
		public static readonly String WEBSOCKET_EXIT_PREFIX = we.o(737619619, 1, 12);
		public static readonly String JDBC_RESULTSET_PREFIX = we.o(737618403, 2, 11);
		public static readonly String ASYNC_HANDOFF_PREFIX = we.o(737618262, 8, 3);
		public static readonly String CUSTOM_ACTIVITY_PRODUCER = we.o(737618164, 3, 4);
		public static readonly String CUSTOM_ACTIVITY_CONSUMER = we.o(737618913, 3, 2);
		public static readonly String NETWORK_SOCKET_PREFIX = we.o(737618747, 0, 11);
		public static readonly String NPM_PREFIX = we.o(737618687, 5, 6);
		public static readonly String JRUBY_PREFIX = we.o(737618640, 2, 9);
		public static readonly String AWS_PREFIX = we.o(737618561, 0, 10);
		/// <summary>
		/// Appending a new constant at the end keeps the order of existing initializers, which
		/// matters only for fields such as EUM_PREFIX that read another field.
		/// </summary>
		public static readonly String CLEANUP_PREFIX = we.o(737621355, 6, 0);
	}

}
