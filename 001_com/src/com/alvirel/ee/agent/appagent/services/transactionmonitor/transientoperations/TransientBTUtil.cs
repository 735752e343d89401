/*
 * Reports a transient business transaction seen during a request. It first marks the current BT
 * context as inside a transient BT with the given name, then looks up any existing transaction ID
 * for that name and entry point type. For servlet requests it then reports either URL data or a
 * full request snapshot to the discovery handler, and it always reports the BT itself last. A
 * missing transaction ID is sent as 0 in every report. URL configuration takes priority: when the
 * handler returns one, the snapshot branch is skipped for that call.
 */
using System;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations {
using TransientBTSnapshot = com.alvirel.ee.controller.api.dto.transientoperations.TransientBTSnapshot;
using TransientBTSnapshotConfig = com.alvirel.ee.controller.api.dto.transientoperations.TransientBTSnapshotConfig;
using TransientBTURLConfig = com.alvirel.ee.controller.api.dto.transientoperations.TransientBTURLConfig;
using TransientBTURLDataItem = com.alvirel.ee.controller.api.dto.transientoperations.TransientBTURLDataItem;
using IMatchPointPayload = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IMatchPointPayload;
using ServletRequest = com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request.ServletRequest;
using IAgentProperties = com.alvirel.ee.agent.appagent.kernel.spi.IAgentProperties;
using HTTPDataGathererUtil = com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.HTTPDataGathererUtil;
using IBTContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBTContext;
using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;
using TransactionMonitoringService = com.alvirel.ee.agent.appagent.services.transactionmonitor.TransactionMonitoringService;
using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
using ILogger = AlviRel.Log.ILogger;
using com.alvirel.ee.util.csspecific.collections;
public class TransientBTUtil
{
public static void reportTransientBT(string transientBTName, ILogger logger, string entryPointType, bool isServletRequest, IMatchPointPayload matchPointPayload, ITransactionMonitor transactionMonitor, IAgentProperties agentProperties, ITransientBTDiscoveryOperationsHandler transientBTDiscoveryOperationsHandler)
{
	IBTContext btContext = transactionMonitor.getBTContext();
	btContext.setInsideTransientBT(true);
	btContext.setTransientBTName(transientBTName);
	System.Nullable<long> btID = transactionMonitor.getTransactionRegistry().findTransactionIDIfExists(transientBTName, entryPointType);
	TransientBTSnapshotConfig snapshotConfig = transientBTDiscoveryOperationsHandler.getTransientBTSnapshotConfig();
	if (isServletRequest)
	{
		// When isServletRequest is true the payload must be a ServletRequest, or this cast throws.
		ServletRequest servletRequest = (ServletRequest)matchPointPayload;
		TransientBTURLConfig urlConfig = transientBTDiscoveryOperationsHandler.getTransientBTURLConfig();
		if (urlConfig != null)
		{
			TransientBTURLDataItem urlDataItem = new TransientBTURLDataItem();
			urlDataItem.setNodeId(TransactionMonitoringService.getNodeID());
			urlDataItem.setUrl(servletRequest.getUrl());
			// The transaction ID, or 0 when none exists.
			urlDataItem.setBtId(btID.HasValue ? btID.Value : 0);
			urlDataItem.setTimestamp(ClockUtils.getCurrentTime());
			urlDataItem.setTransientSessionId(urlConfig.getTransientSessionId());
			urlDataItem.setTransientSessionOpId(urlConfig.getTransientSessionOpId());
			transientBTDiscoveryOperationsHandler.reportTransientBTURLData(urlDataItem);
		}
		else if (snapshotConfig != null && entryPointType.Equals(snapshotConfig.getEntryPointType()) && snapshotConfig.getBtName().Equals(transientBTName))
		{
			// Reached only when no URL config is returned and the snapshot config names exactly
			// this entry point type and BT name. entryPointType and the configured BT name must be
			// non-null for those Equals calls.
			TransientBTSnapshot snapshot = new TransientBTSnapshot();
			snapshot.setBtName(transientBTName);
			snapshot.setBtID(btID.HasValue ? btID.Value : 0);
			snapshot.setHost(servletRequest.getHost());
			snapshot.setUrl(servletRequest.getUrl());
			ADMap<string, string> httpParams = new ADHashMap<string, string>();
			// Each gatherer fills the empty map passed to it, and that map is then attached to the
			// snapshot.
			HTTPDataGathererUtil.gatherAllHTTPParameters(httpParams, null, servletRequest, agentProperties, logger);
			snapshot.setHttpParams(httpParams);
			ADMap<string, string> cookies = new ADHashMap<string, string>();
			HTTPDataGathererUtil.gatherAllCookies(cookies, servletRequest, logger);
			snapshot.setCookies(cookies);
			ADMap<string, string> httpHeaders = new ADHashMap<string, string>();
			HTTPDataGathererUtil.gatherAllHeadersWithPrefix(httpHeaders, servletRequest, "", logger);
			snapshot.setHttpHeaders(httpHeaders);
			snapshot.setNodeID(TransactionMonitoringService.getNodeID());
			snapshot.setTimestamp(ClockUtils.getCurrentTime());
			// The snapshot is tagged with the discovery operation ID from the snapshot config.
			snapshot.setOpID(snapshotConfig.getDiscoveryOperationID());
			transientBTDiscoveryOperationsHandler.reportTransientBTSnapshot(snapshot);
		}
	}
	// Runs on every call, servlet or not, after any URL or snapshot report.
	transientBTDiscoveryOperationsHandler.reportTransientBT(transientBTName, entryPointType, btID.HasValue ? btID.Value : 0);
}
}
}
