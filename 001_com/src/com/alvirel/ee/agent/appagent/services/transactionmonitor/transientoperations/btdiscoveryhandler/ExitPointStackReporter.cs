/*
 * Collects call graphs reported at exit points during BT discovery. When polled, it packages
 * everything queued since the last poll into one transient event. reportEvent queues the first
 * argument through the ARateLimitedDiscoveryPlugin base, which is constructed with the 30-second
 * reset interval and 10 samples per interval. getData drains that queue and tags the event with
 * the operation, session type, session id, node id and transient BT session id.
 */
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.btdiscoveryhandler
{

	using IConfigurationChannel = com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel;
	using CallGraph = com.alvirel.ee.controller.api.dto.transactionmonitor.CallGraph;
	using TransientBTDiscoveryConfig = com.alvirel.ee.controller.api.dto.transientoperations.TransientBTDiscoveryConfig;
	using UninstrumentedTrafficDiscoveryResult = com.alvirel.ee.controller.api.dto.transientoperations.UninstrumentedTrafficDiscoveryResult;
	using OPERATIONS = com.alvirel.ee.controller.api.constants.TransientOperationConstants.OPERATIONS;
	using SESSION_TYPE = com.alvirel.ee.controller.api.constants.TransientOperationConstants.SESSION_TYPE;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using TransientEventData = com.alvirel.ee.events.TransientEventData;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;

	public class ExitPointStackReporter : ARateLimitedDiscoveryPlugin<CallGraph>
	{
	  public const int RESET_INTERVAL_IN_SECONDS = 30;
	  public const int SAMPLES_PER_INTERVAL = 10;

	  private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.transientevent.bt.ExitPointStackReporter");

	  private readonly IConfigurationChannel configurationChannel;

	  public ExitPointStackReporter(IConfigurationChannel configurationChannel) : base(RESET_INTERVAL_IN_SECONDS, SAMPLES_PER_INTERVAL)
	  {
		this.configurationChannel = configurationChannel;
	  }

	  public override TransientEventData getData(TransientBTDiscoveryConfig config)
	  {
		IList<CallGraph> callGraphs = new List<CallGraph>();
		CallGraph cg;
		// Loops until deQueue returns null, so one call takes every call graph queued at that
		// point.
		while ((cg = deQueue()) != null)
		{
		  callGraphs.Add(cg);
		}
		// When nothing was queued, no event is built and null is returned.
		if (callGraphs.Count <= 0)
		{
		  return null;
		}
		// All collected call graphs go into a single result entry rather than one result per
		// graph.
		UninstrumentedTrafficDiscoveryResult[] results = new UninstrumentedTrafficDiscoveryResult[] {new UninstrumentedTrafficDiscoveryResult()};
		results[0].setCallGraph(CollectionHelper.collectionToArray(callGraphs, new CallGraph[callGraphs.Count]));

		TransientEventData ted = new TransientEventData();
		ted.setOperation(EnumHelper.getNameForEnumConstant(14, OPERATIONS.OPERATION_GET_UNINSTRUMENTED_TRAFFIC));
		ted.setSessionType(EnumHelper.getNameForEnumConstant(2, SESSION_TYPE.BT_DISCOVERY));
		ted.setSessionId(getSessionId());
		ted.setNodeId(configurationChannel.getNodeID());
		ted.setTransientBTSessionId(config.getTransientBTSessionId());
		ted.setData(results);
		if (logger.IsTraceEnabled)
		{
		  logger.Trace($"About to send {callGraphs.Count} stack traces to controller. Session ID: {getSessionId()}.");
		}
		return ted;
	  }

	  public override void reportEvent(params object[] eventObject)
	  {
		// A null or empty argument array is ignored, and any arguments after the first are
		// dropped.
		if ((eventObject != null) && (eventObject.Length >= 1))
		{
		  enQueue(eventObject[0]);
		}
	  }
	}

}
