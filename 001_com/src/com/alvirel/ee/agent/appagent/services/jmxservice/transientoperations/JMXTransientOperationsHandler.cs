/*
 * Holds part of JMXTransientOperationsHandler, a transient session operations handler. This part
 * supplies getEventsToSend, which returns null rather than an empty list, so a caller has to check
 * for null before iterating.
 */
using System.Collections.Generic;

using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using AlviRel.Utils;
using AlviRel.Utils.Wrappers;

using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.events;
using com.alvirel.ee.agent.commonservices.transientoperations;
using com.alvirel.ee.controller.api.constants;
using dagger.@internal;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.logging;

namespace com.alvirel.ee.agent.appagent.services.jmxservice.transientoperations
{
	public partial class JMXTransientOperationsHandler : ITransientSessionOperationsHandler
	{
		[JavaNotImplemented]
		public IList<TransientEventData> getEventsToSend()
		{
			return null;
		}
	}
}
