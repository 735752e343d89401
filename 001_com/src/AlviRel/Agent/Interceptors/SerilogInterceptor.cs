/*
 * Hooks Serilog's dispatch of a single log event and reports Error and Fatal events to the current
 * transaction. MethodBegin bumps a per-thread reentrance counter, skips nested calls and applies
 * global and context metadata to the event. Then, inside a transaction and at Error or above, it
 * wraps the event into _logEvent and passes the converted call to onMethodBegin. getLoggerName and
 * onLoggerMethodBeginTracked read _logEvent, so they depend on MethodBegin having set it, and
 * Cleanup clears it. MethodEnd always decrements the counter and forwards to onMethodEnd only when
 * MethodBegin returned state.
 */
using System;
using System.Numerics;
using AlviRel.Agent;
using AlviRel.Agent.Interceptors;
using AlviRel.Agent.Interceptors.Loggers.Serilog;
using AlviRel.Agent.Injectors.Log;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.util.scrub;
using static AlviRel.Agent.Interceptors.SerilogInterceptor;

namespace AlviRel.Agent.Interceptors;

/// <summary>
/// Reports errors and exceptions logged by Serilog loggers.
/// </summary>
public class SerilogInterceptor : ALoggerInterceptor, IInterceptor, ICachedInterceptor
{
    public const string Name = "Serilog.Logger.Dispatch";

    /// <summary>
    /// Per-thread depth of MethodBegin calls not yet matched by MethodEnd. A value of 1 marks the
    /// outermost dispatch; 2 or more means a log call made during another dispatch on the same
    /// thread.
    /// </summary>
    [ThreadStatic] private static int ReentranceCount;

    private bool AlreadyIntercepted => ReentranceCount > 1;

    private readonly SensitiveDataScrubber _sensitiveDataScrubber;

    private readonly TransactionMonitor _transactionMonitor;

    /// <summary>
    /// Wrapper for the event being handled, shared by the overrides below. It is per instance, not
    /// per thread, and stays null until MethodBegin reaches the wrapping step.
    /// </summary>
    private ILogEvent _logEvent;

    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.SerilogDispatchInterceptor");
    
    private static readonly MarkedGetter<Agent.Interceptors.Loggers.Serilog.LogEventLevel, ILogEvent> LogEventLevelGetter =
        new MarkedGetter<Agent.Interceptors.Loggers.Serilog.LogEventLevel, ILogEvent>("Level");

    private static readonly ReflectorActivator<object, ILogEvent> LogEventActivator = new();

    public SerilogInterceptor()
    {
        _transactionMonitor = TransactionMonitoringService.getTransactionMonitor();
        // With no injector or no scrubber, this field stays null and onLoggerMethodBeginTracked
        // skips message reporting, though exception reporting still runs.
        _sensitiveDataScrubber = LifeCycleManager.getInjector()?.getSensitiveDataScrubber();
        if (_sensitiveDataScrubber == null)
        {
            Log.Error ("No sensitive data scrubber.");
        }
    }

    public object MethodBegin(MethodExecutionEnv env)
    {
        // Incremented before any early return, so the unconditional decrement in MethodEnd keeps
        // the count balanced.
        ReentranceCount++;

        if (AlreadyIntercepted)
        {
            return null;
        }

        // A null ParameterValues makes the length test null != 1, which is true, so the call is
        // skipped rather than indexed.
        if (env.This == null || env.ParameterValues?.Length != 1)
        {
            return null;
        }
        // Inject property after we know ParameterValues has 1 entry
        var ev = AlviRel.Common.Utilities.TypeUtils.Marker.Mark<ILogEvent, object>(env.ParameterValues[0]);
        // Metadata is applied before the transaction check, so events logged outside any
        // transaction still receive the properties.
        SerilogGlobalMetadataInjector.ApplyPropertiesToLogEvent(ev);
        SerilogContextMetadataInjector.ApplyPropertiesToLogEvent(ev);
        
        if (_transactionMonitor.getCurrentTransaction() == null)
        {
            return null;
        }

        var logEvent = AlviRel.Common.Utilities.TypeUtils.Marker.Mark<ILogEvent>(env.ParameterValues[0]);

        var level = LogEventLevelGetter.Invoke(logEvent);

        // Only Error and more severe levels continue. Anything lower returns null, so MethodEnd
        // does nothing for it.
        if (level < Agent.Interceptors.Loggers.Serilog.LogEventLevel.Error)
        {
            Log.Trace($"Skipping Serilog log event interception below Error level: {level}");
            return null;
        }

        _logEvent = LogEventActivator.New(logEvent.Value).Wrapper;

        if (_logEvent == null)
        {
            Log.Trace($"Could not create a wrapper for the Serilog LogEvent parameter [{env.ParameterValues[0]?.GetType().FullName}]");
            return null;
        }

        var txEnv = env.Convert();

        return onMethodBegin(txEnv.getInvokedObject(),
                             txEnv.getClassName(),
                             txEnv.getMethodName(),
                             txEnv.getParamValues(),
                             env.CurrentTransformationContextId);
    }

    public void MethodEnd(object state, MethodExecutionEnv env)
    {
        ReentranceCount--;

        // Null state means MethodBegin skipped the event, so there is nothing for onMethodEnd to
        // finish.
        if (state == null)
        {
            return;
        }

        var txEnv = env.Convert();
        onMethodEnd(state,
                    txEnv.getInvokedObject(),
                    txEnv.getClassName(),
                    txEnv.getMethodName(),
                    txEnv.getParamValues(),
                    txEnv.getThrownException(),
                    txEnv.getReturnValue(),
                    env.CurrentTransformationContextId);
    }

    public void Cleanup()
    {
        _logEvent = null;
    }

    /// <summary>
    /// {@inheritDoc}
    /// </summary>
    public override string getName()
    {
        return Name;
    }

    /// <summary>
    /// {@inheritDoc}
    /// </summary>
    public override string getDescription()
    {
        return "Serilog.Logger.Dispatch Interceptor";
    }

    /// <summary>
    /// {@inheritDoc}
    /// </summary>
    public override int getInterceptorId()
    {
        return -1;
    }

    protected internal override string getLoggerName(object invokedObject, object[] paramValues)
    {
        if(_logEvent.Properties?.Contains("SourceContext") ?? false)
        {
            var value = _logEvent.Properties["SourceContext"];
            // Only a scalar SourceContext gives a logger name. A missing Properties collection, a
            // missing key or any other value type falls through to the null result.
            if (value != null && SerilogReflection.Type.ScalarValue.IsInstanceOfType(value))
            {
                var scalarValue = SerilogReflection.GetScalarValue(AlviRel.Common.Utilities.TypeUtils.Marker.Mark<IScalarValue>(value));
                var result = scalarValue?.ToString();
                Log.Trace($"Extracted logger name from SourceContext property value: {result ?? "<null>"}");
                return result;
            }
        }

        Log.Trace($"No SourceContext property found in log event properties [{_logEvent.Properties != null}].");
        return null;
    }

    protected internal override IErrorObject onLoggerMethodBeginTracked(IBTContext btContext, string loggerName, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
    {
        var logMessage = GetMessage(paramValues);
        var logLevel = _logEvent.Level;

        // An attached exception takes precedence. The event is reported as an exception error with
        // the message, or an empty string, and the message path is not used.
        if (_logEvent.Exception != null)
        {
            return ALoggerExceptionInterceptor.reportExceptionError(btContext, loggerName, _logEvent.Exception, logMessage ?? string.Empty);
        }

        // Message reporting needs a non-empty message, capture not disabled, a request data store
        // on the current transaction and a scrubber.
        if (!string.IsNullOrEmpty(logMessage) && !ErrorMonitorHelper.isCaptureLoggerErrorAndFatalMessagesDisabled)
        {
            IRequestDataStore iServiceHandlerDataStoreFromThread = _transactionMonitor.getCurrentTransaction()?.getRequestDataStore();
            if (iServiceHandlerDataStoreFromThread != null && _sensitiveDataScrubber != null)
            {
                string errorKey = GetErrorKey(logLevel);
                if (errorKey != null)
                {
                    iServiceHandlerDataStoreFromThread.getNextErrorLogMessageCounter();

                    var loggerMessageErrorObject = _sensitiveDataScrubber.maskErrorObjectIfSensitive(new LoggerMessageErrorObject(loggerName, logMessage, errorKey, iServiceHandlerDataStoreFromThread.getNextErrorLogMessageCounter()));
                    Log.Debug($"Reporting Log Message [{loggerMessageErrorObject.getEventSummary()}] for [{errorKey}], @{(btContext != null ? btContext.getCurrentTransaction().ToString() : "NULL")}");

                    // Counting and the endpoint error happen before the ignore check. An ignored
                    // message is therefore still counted and reported to the endpoint, but it is
                    // not added to the data store.
                    LoggerMessageProcessor.incrementLoggerMessageCounter(loggerMessageErrorObject.getUniqueKeyString());
                    btContext?.peekServiceEndPoint()?.reportServiceEndpointError(loggerMessageErrorObject);
                    // Without a context, -1 is passed as the transaction id to the ignore check.
                    long txId = btContext == null ? -1 : btContext.fetchBusinessTransactionId();
                    if (!ErrorObjectFactory.isMessageIgnored(logMessage, txId))
                    {
                        return iServiceHandlerDataStoreFromThread.addErrorLogMessage(loggerMessageErrorObject);
                    }
                }
            }
        }

        return null;
    }

    private string GetMessage(object[] paramValues)
    {
        string msg = null;

        try
        {
            // Renders with a null format provider. A failure is logged at debug level and leaves
            // msg null.
            msg = _logEvent.RenderMessage(null);
        }
        catch (Exception ex)
        {
            Log.Debug(ex, "Encountered Exception trying to render message.");
        }

        // The placeholder is used only when there is no exception. For example, an Error event
        // whose text renders empty gives "Message empty or cannot be retrieved (log level:
        // Error)", while with an exception the empty message is kept.
        if (string.IsNullOrEmpty(msg) && _logEvent.Exception == null)
        {
            msg = "Message empty or cannot be retrieved (log level: " + _logEvent.Level.ToString() + ")";
        }

        return msg;
    }

    private string GetErrorKey(Agent.Interceptors.Loggers.Serilog.LogEventLevel? logLevel)
    {
        string errorPath = null;
        // Error and Fatal map to their error keys. Any other level, or null, gives null, and the
        // caller then reports nothing.
        if (logLevel == Agent.Interceptors.Loggers.Serilog.LogEventLevel.Error)
        {
            errorPath = ".NET Logger Error Messages";
        }
        else if (logLevel == Agent.Interceptors.Loggers.Serilog.LogEventLevel.Fatal)
        {
            errorPath = ".NET Logger Fatal Messages";
        }

        return errorPath;
    }
}
