/*
 * Serves the business-transaction discovery kind of transient session. It tracks the current
 * session ID, answers synchronous class and method browsing requests from the class method
 * service, stores the latest discovery configuration and collects events from its discovery
 * plugins. The constructor fills the plugin map with the single ExitPointStackReporter, keyed by
 * its type; startSession and endSession start and stop every plugin, reportObject routes an object
 * to the plugin registered for a type, and getEventsToSend polls each plugin with the stored
 * configuration. The file also holds LiveModeOperationsHandler, the handler for the live-mode
 * session type.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Log;
using AlviRel.Common.Translation;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transientoperations;
using com.alvirel.ee.events;
using com.alvirel.ee.agent.appagent.services.bciengine.instrumentationutil;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.btdiscoveryhandler;
using com.alvirel.ee.agent.commonservices.transientoperations;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations {
using IBTDiscoveryPlugin = com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.api.IBTDiscoveryPlugin;

public class TransientBTDiscoveryOperationsHandler : ITransientBTDiscoveryOperationsHandler, ITransientSessionOperationsHandler
{
private static readonly LazyLogger Log = new LazyLogger("com.alvirel.TransientBTDiscoveryOperationsHandler");
/// <summary>
/// Keyed by plugin type so that reportObject can find a plugin from the Type it is given.
/// getEventsToSend throws unless this map holds exactly one entry, and the constructor supplies
/// that entry.
/// </summary>
private readonly ADMap<Type, IBTDiscoveryPlugin> plugins;
private readonly ExitPointStackReporter exitPointStackReporter;
private ClassMethodService _classMethodService;
/// <summary>
/// Null whenever no session is running. isTransientOperationsSessionActive reads it, and packaged
/// results carry it as their session ID.
/// </summary>
private volatile string _sessionID;
/// <summary>
/// Written by the discovered-transactions operation and read by getEventsToSend. endSession leaves
/// it in place, so a later session sees the last value until a new one arrives.
/// </summary>
private volatile TransientBTDiscoveryConfig _discoveryConfig;
/// <summary>
/// Built on first access, using the node ID current at that moment rather than at construction.
/// </summary>
private ClassMethodService ClassMethodService
{
	get
	{
		if (_classMethodService == null)
		{
			_classMethodService = new ClassMethodService(TransactionMonitoringService.getNodeID());
		}
		return _classMethodService;
	}
}

public TransientBTDiscoveryOperationsHandler(ExitPointStackReporter exitPointStackReporter)
{
	plugins = new ADHashMap<Type, IBTDiscoveryPlugin>();
	this.exitPointStackReporter = exitPointStackReporter;
	plugins.put(typeof(ExitPointStackReporter), exitPointStackReporter);
}

[JavaNotImplemented]
public TransientBTDiscoveryConfig getTransientBTDiscoveryConfig()
{
	return null;
}

[JavaNotImplemented]
public void reportTransientBT(string btName, string entryPointType, long btID)
{
}

[JavaNotImplemented]
public TransientBTSnapshotConfig getTransientBTSnapshotConfig()
{
	return null;
}

[JavaNotImplemented]
public void reportTransientBTSnapshot(TransientBTSnapshot snapshotData)
{
}

[JavaNotImplemented]
public TransientBTURLConfig getTransientBTURLConfig()
{
	return null;
}

[JavaNotImplemented]
public void reportTransientBTURLData(TransientBTURLDataItem urlDataItem)
{
}

public TransientOperationConstants.SESSION_TYPE? getTransientOperationsSessionType()
{
	return TransientOperationConstants.SESSION_TYPE.BT_DISCOVERY;
}

public TransientEventData executeOperationSynchronously(ITransientOperationInfo operationInfo)
{
	ITransientOperationParameters[] parameters = operationInfo.getNvpList();
	// An operation with no parameters returns null before its name is even parsed.
	if (parameters == null || parameters.Length == 0)
	{
		return null;
	}
	// Enum.Parse is case-sensitive here and throws ArgumentException for a name that is not an
	// OPERATIONS member. Unknown names therefore fail instead of reaching the default branch.
	TransientOperationConstants.OPERATIONS operation = (TransientOperationConstants.OPERATIONS)Enum.Parse(typeof(TransientOperationConstants.OPERATIONS), operationInfo.getOperation());
	switch (operation)
	{
		case TransientOperationConstants.OPERATIONS.OPERATION_GET_CLASS_INFO:
		{
			// The first parameter must be a ClassMethodBrowserConfig, or this cast throws.
			ClassMethodBrowserConfig config = (ClassMethodBrowserConfig)parameters[0];
			return packageClassMethodOperationResult(operationInfo, config, ClassMethodService.GetClassInfo(config));
		}
		case TransientOperationConstants.OPERATIONS.OPERATION_GET_METHODS_INFO:
		{
			ClassMethodBrowserConfig config = (ClassMethodBrowserConfig)parameters[0];
			return packageClassMethodOperationResult(operationInfo, config, ClassMethodService.GetMethodsInfo(config.getTargetClassName()));
		}
		case TransientOperationConstants.OPERATIONS.OPERATION_GET_DISCOVERED_TRANSACTIONS:
			// Only stores the configuration and returns no event; the plugins receive it on the
			// next getEventsToSend call.
			_discoveryConfig = (TransientBTDiscoveryConfig)parameters[0];
			return null;
		default:
			Log.Debug($"Unhandled transient operation {operationInfo.getOperation()}");
			return null;
	}
}

/// <summary>
/// Wraps one result in a BT_DISCOVERY event. The config's session operation ID fills both the op ID
/// and the transient session operation ID, and the session ID is whatever session is current,
/// possibly null.
/// </summary>
private TransientEventData packageClassMethodOperationResult(ITransientOperationInfo operationInfo, ClassMethodBrowserConfig config, ITransientOperationResult result)
{
	Log.Debug($"Operation [{operationInfo.getOperation()}] config [{config}] result [{result}]");
	TransientEventData eventData = new TransientEventData();
	eventData.setOperation(operationInfo.getOperation());
	eventData.setSessionType(TransientOperationConstants.SESSION_TYPE.BT_DISCOVERY.ToString());
	eventData.setOpId(config.getTransientSessionOpId());
	eventData.setSessionId(_sessionID);
	eventData.setNodeId(TransactionMonitoringService.getNodeID());
	eventData.setData(new ITransientOperationResult[] { result });
	eventData.setTransientBTSessionId(config.getTransientSessionId());
	eventData.setTransientBTSessionOperationId(config.getTransientSessionOpId());
	return eventData;
}

[JavaNotImplemented]
public void executeOperationsAsynchronously(ADHashSet<ITransientOperationInfo> operations, ITransientSessionOperationCallback callback)
{
}

[JavaNotImplemented]
public void executeOperationAsynchronously(ITransientOperationInfo operationInfo, ITransientSessionOperationCallback callback)
{
}

public void startSession(string sessionID)
{
	_sessionID = sessionID;
	startPluginHandlers(sessionID);
}

public void endSession(string sessionID)
{
	// Cleared before the plugins stop, so the session already reads as inactive while they shut
	// down.
	_sessionID = null;
	stopPluginHandlers();
}

public string getSessionID()
{
	return _sessionID;
}

public bool isTransientOperationsSessionActive()
{
	return _sessionID != null;
}

public IList<TransientEventData> getEventsToSend()
{
	if (plugins.Count != 1)
	{
		throw new Exception("This customimpl method only supports 1 plugin. Please review the entire class.");
	}
	List<TransientEventData> events = new List<TransientEventData>();
	// Reads the volatile config once, so every plugin in this pass gets the same value.
	TransientBTDiscoveryConfig discoveryConfig = _discoveryConfig;
	foreach (IBTDiscoveryPlugin plugin in plugins.values())
	{
		TransientEventData eventData = plugin.getData(discoveryConfig);
		// Each call advances the reporter's interval counter by one, after its data is taken, so
		// the rate of calls to this method sets the interval length. For example, with an interval
		// of 60 and one call per second, the sample count resets every minute.
		if (plugin is ExitPointStackReporter)
		{
			((ExitPointStackReporter)plugin).triggerSecondCounter();
		}
		else
		{
			throw new Exception("This customimpl method only supports ExitPointStackReporter plugin.");
		}
		if (eventData != null)
		{
			events.Add(eventData);
		}
	}
	return events;
}

public void reportObject(object o, Type handler)
{
	plugins.get(handler).reportEvent(new object[] { o });
}

private void startPluginHandlers(string sessionID)
{
	foreach (IBTDiscoveryPlugin plugin in plugins.values())
	{
		plugin.start(sessionID);
	}
}

private void stopPluginHandlers()
{
	foreach (IBTDiscoveryPlugin plugin in plugins.values())
	{
		plugin.stop();
	}
}

public bool isExitPointReportingLimitReached()
{
	return exitPointStackReporter.isLimitExceeded();
}
}

/// <summary>
/// Handles the LIVE_MODE session type. isTransientOperationsSessionActive returns false and
/// getEventsToSend returns null, so callers get no session or events from it.
/// </summary>
public class LiveModeOperationsHandler : ITransientSessionOperationsHandler
{
	[JavaNotImplemented]
	public LiveModeOperationsHandler()
	{
	}

	public TransientOperationConstants.SESSION_TYPE? getTransientOperationsSessionType()
	{
		return TransientOperationConstants.SESSION_TYPE.LIVE_MODE;
	}

	[JavaNotImplemented]
	public TransientEventData executeOperationSynchronously(ITransientOperationInfo operationInfo)
	{
		return null;
	}

	[JavaNotImplemented]
	public void executeOperationsAsynchronously(ADHashSet<ITransientOperationInfo> operations, ITransientSessionOperationCallback callback)
	{
	}

	[JavaNotImplemented]
	public void executeOperationAsynchronously(ITransientOperationInfo operationInfo, ITransientSessionOperationCallback callback)
	{
	}

	[JavaNotImplemented]
	public void startSession(string sessionID)
	{
	}

	[JavaNotImplemented]
	public void endSession(string sessionID)
	{
	}

	[JavaNotImplemented]
	public string getSessionID()
	{
		return null;
	}

	[JavaNotImplemented]
	public bool isTransientOperationsSessionActive()
	{
		return false;
	}

	[JavaNotImplemented]
	public IList<TransientEventData> getEventsToSend()
	{
		return null;
	}

	[JavaNotImplemented]
	public bool isWaitingForCallback(string entryPointType)
	{
		return false;
	}

	[JavaNotImplemented]
	public bool handleIntrospectionEvent(object invokedObject, object[] paramValues, string entryPointType, com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IMatchPointPayload matchPointPayload, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionAcceptor transactionAcceptor, int transformationId)
	{
		return false;
	}
}
}
