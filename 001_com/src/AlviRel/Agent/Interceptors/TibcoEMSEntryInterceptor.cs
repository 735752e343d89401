/*
 * Traces EMS and Rendezvous messaging through the transaction monitor with two kinds of
 * interceptors. The entry interceptors wrap the first parameter of a message callback in a
 * JMSMessage through a product-specific reflector. They hand that wrapper to the base as the match
 * payload and check its "ralbevelheader" property to decide whether an incoming correlation header
 * exists. The exit interceptors record sends and receives as JMS exit calls, each keeping a lazily
 * built per-thread backend resolver that supplies the snapshot destination and is cleared at the
 * end of every intercepted call. The send interceptors also write a correlation header onto the
 * outgoing message by reflection.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors;

/// <summary>
/// The wrapped message lives in an instance field, so initPayLoad, isCorrelationHeaderFound and
/// Cleanup all act on the same value for a given interceptor object.
/// </summary>
internal class TibcoEMSEntryInterceptor : ATransactionEntryPointInterceptor, IInterceptor, ICachedInterceptor {
    public const string Name = "TIBCO.EMS Callback";
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.TibcoEMSEntryInterceptor");
    /// <summary>
    /// Set by initMessage and reset to null by Cleanup; when the callback's first parameter is
    /// null, initMessage leaves it unchanged.
    /// </summary>
    private JMSMessage _message;

    public override string getName() {
        return Name;
    }

    public override string getDescription() {
        return "TIBCO.EMS Callback Interceptor";
    }

    public override string getEntryPointType() {
        return TransactionEntryPointTypeString.DOTNET_JMS;
    }

    /// <summary>
    /// Hides the base MethodBegin with new and forwards the environment's fields to onMethodBegin,
    /// passing the raw parameter array and the current transformation context id unchanged.
    /// </summary>
    public new object? MethodBegin(MethodExecutionEnv env) {
        Log.Trace("TIBCO.EMS Callback transaction started");
        return onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
    }

    public new void MethodEnd(object? state, MethodExecutionEnv env) {
        Log.Trace("TIBCO.EMS Callback transaction ended");
        // env.Exception is cast directly, so it must be null or an Exception; any other type
        // throws InvalidCastException here.
        onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (Exception?)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
    }

    protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string? className, IMatchPointPayload payload) {
        // A display name is added only when the snapshot service has no mapping for the class yet.
        // For example, a listener class "OrderHandler" gets the name "Message Listener -
        // OrderHandler".
        if (TransactionMonitoringService.getTransactionMonitor().getSnapshotService().hasMappingForClassName(className)) {
            return;
        }
        TransactionMonitoringService.getTransactionMonitor().getSnapshotService().addClassMapping(className, CallType.JMS_MESSAGE_LISTENER, "Message Listener - " + className);
    }

    private void initMessage(object[] paramValues) {
        // Reads index 0 without a length check, so an empty parameter array throws
        // IndexOutOfRangeException.
        object param = paramValues[0];
        if (param != null) {
            _message = new JMSMessage(new TibcoEMSMessageReflector(param));
        }
    }

    protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object? invokedObject, string? className, string? methodName, object[] paramValues, int transformationId) {
        // Builds a fresh wrapper from the current parameters and returns the field, which is still
        // null if no non-null message has been seen since the last Cleanup.
        initMessage(paramValues);
        return _message;
    }

    public override int getInterceptorId() {
        // Returns the literal -1 rather than a registry id, unlike the exit interceptors in this
        // file.
        return -1;
    }

    public override void Cleanup() {
        // The message is cleared before the base cleanup so a wrapper from one callback is not
        // kept on the interceptor.
        _message = null;
        base.Cleanup();
    }

    /// <summary>
    /// The header counts as found only when a message exists and its "ralbevelheader" property
    /// is non-null.
    /// </summary>
    protected internal override bool isCorrelationHeaderFound(object? invokedObject, string? className, string? methodName, object[] paramValues) {
        // Builds the wrapper itself instead of relying on initPayLoad having run first, so the
        // check does not depend on the order in which the two are called.
        initMessage(paramValues);
        return _message != null && _message.getStringProperty("ralbevelheader") != null;
    }
}

/// <summary>
/// Receives are recorded as JMS exit calls with metrics but no correlation: both correlation
/// switches return false and no header carrier is supplied.
/// </summary>
internal class TibcoEMSReceiveInterceptor : AFastTransactionExitPointInterceptor, IInterceptor {
    public const string Name = "TIBCO.EMS exit receive";
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.TibcoEMSReceiveInterceptor");
    /// <summary>
    /// ThreadStatic makes the resolver one value per thread, shared by every instance of this
    /// interceptor on that thread and not visible to other threads.
    /// </summary>
    [ThreadStatic]
    private static BackendResolvers.TibcoEMSResolver _resolver;

    public override string getName() {
        return Name;
    }

    public new object MethodBegin(MethodExecutionEnv env) {
        Log.Trace("TIBCO.EMS exit receive transaction started");
        // Parameters go through ConvertParameters, and the transformation id is fixed at -1
        // instead of being taken from the environment.
        return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
    }

    public new void MethodEnd(object state, MethodExecutionEnv env) {
        Log.Trace("TIBCO.EMS exit receive transaction ended");
        onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
        // Clearing the resolver after onMethodEndTracked makes the next intercepted receive on
        // this thread build a resolver from its own parameters instead of reusing this one.
        _resolver = null;
    }

    protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string? className, string? methodName, object[] paramValues, int transformationId) {
        return new CurrentExitCall(aFastTransactionExitPointInterceptor);
    }

    public override int getInterceptorId() {
        return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.TibcoEMSReceiveInterceptor);
    }

    public override string getDescription() {
        return "TIBCO.EMS exit receive Interceptor";
    }

    protected internal override bool isMetricsReporter() {
        return true;
    }

    protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall) {
        return true;
    }

    protected internal BackendResolvers.TibcoEMSResolver GetResolver(object?[] paramValues) {
        // Only the first call after a reset uses paramValues; later calls return the cached
        // resolver even when given a different array.
        return _resolver ??= new BackendResolvers.TibcoEMSResolver(paramValues);
    }

    protected internal override IFastBackendResolver getBackendResolver(
        object?invokedObject,
        string?className,
        string?methodName,
        object?[] paramValues,
        Exception?thrownException,
        object?returnValue,
        IRequestDataStore?context,
        CurrentExitCall?exitCall
    ) {
        return GetResolver(paramValues);
    }

    protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId) {
        // Receives never correlate, neither at begin nor at end.
        return false;
    }

    protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId) {
        return false;
    }

    /// <summary>
    /// Returning null leaves no message object for a correlation header on receives.
    /// </summary>
    protected internal override object getHeaderCarrier(object?invokedObject, object?[] paramValues, object?returnValue) {
        return null;
    }

    protected internal override void addBackendCallDetailsForSnapshot(
        CurrentExitCall?currentExitCall,
        object?invokedObject,
        string?className,
        string?methodName,
        object?[] paramValues,
        Exception?thrownException,
        object?returnValue,
        SnapshotExitCall?exitCallDetail
    ) {
        // The snapshot detail string is the destination the cached resolver reports for the
        // invoked object.
        exitCallDetail.setDetailString(GetResolver(paramValues)?.GetDestination(invokedObject));
    }

    protected internal override TransactionExitPointType?getExitPointType() {
        return TransactionExitPointType.JMS;
    }
}

/// <summary>
/// Sends follow the same per-thread resolver handling as receives, but switch correlation on at
/// method begin and supply the outgoing message as the header carrier.
/// </summary>
internal class TibcoEMSSendInterceptor : AFastTransactionExitPointInterceptor, IInterceptor {
    public const string Name = "TIBCO.EMS exit send";
    /// <summary>
    /// Name of the method that setHeaderOnCarrier invokes by reflection on the outgoing message.
    /// </summary>
    private const string EMSSetObjectProperty = "SetObjectProperty";
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.TibcoEMSSendInterceptor");
    [ThreadStatic]
    private static BackendResolvers.TibcoEMSResolver _resolver;

    public string? TransactionName { get; set; }

    protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string? className, string? methodName, object[] paramValues, int transformationId) {
        return new CurrentExitCall(aFastTransactionExitPointInterceptor);
    }

    public override int getInterceptorId() {
        return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.TibcoEMSSendInterceptor);
    }

    public override string getName() {
        return Name;
    }

    public override string getDescription() {
        return "TIBCO.EMS exit send Interceptor";
    }

    public bool IsExit => true;

    public new object? MethodBegin(MethodExecutionEnv env) {
        Log.Trace("TIBCO.EMS exit send transaction started");
        return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
    }

    public new void MethodEnd(object? state, MethodExecutionEnv env) {
        Log.Trace("TIBCO.EMS exit send transaction ended");
        onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
        // Reset after end processing so the next send on this thread does not reuse this call's
        // destination.
        _resolver = null;
    }

    protected internal override bool isMetricsReporter() {
        return true;
    }

    protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall) {
        return true;
    }

    protected internal BackendResolvers.TibcoEMSResolver GetResolver(object?[] paramValues) {
        return _resolver ??= new BackendResolvers.TibcoEMSResolver(paramValues);
    }

    protected internal override IFastBackendResolver getBackendResolver(
        object?invokedObject,
        string?className,
        string?methodName,
        object?[] paramValues,
        Exception?thrownException,
        object?returnValue,
        IRequestDataStore?context,
        CurrentExitCall?exitCall
    ) {
        return GetResolver(paramValues);
    }

    protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId) {
        // Correlation is requested at begin only; end never correlates for sends.
        return true;
    }

    protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId) {
        return false;
    }

    protected internal override object? getHeaderCarrier(object? invokedObject, object?[] paramValues, object? returnValue) {
        // The carrier is the second parameter, so calls with fewer than two parameters get no
        // carrier.
        if (paramValues.Length < 2) {
            return null;
        }
        return paramValues[1];
    }

    protected internal override string? produceCorrelationHeader(ICurrentTransactionContext? context) {
        if (context == null) {
            // With no current transaction context, the disabling header is produced instead of a
            // real correlation header.
            return TransactionCorrelator.getDisablingCorrelationHeader();
        }
        return TransactionCorrelator.getCorrelationHeader(context, context.getCurrentExitCall());
    }

    protected internal override void setHeaderOnCarrier(object? carrier, string headerName, string? headerValue) {
        // The Type array selects the SetObjectProperty(string, object) overload on the carrier,
        // which receives the header name and value.
        ReflectionUtility.invokeSimpleMethodGetter(carrier, EMSSetObjectProperty, new Type[] { typeof(string), typeof(object) }, new object[] { headerName, headerValue });
    }

    protected internal override void addBackendCallDetailsForSnapshot(
        CurrentExitCall? currentExitCall,
        object? invokedObject,
        string? className,
        string? methodName,
        object[] paramValues,
        Exception? thrownException,
        object? returnValue,
        SnapshotExitCall? exitCallDetail
    ) {
        // The destination comes from the resolver cached for this thread, so it reflects the
        // parameters of the first GetResolver call since the last reset.
        exitCallDetail.setDetailString(GetResolver(paramValues).GetDestination(invokedObject));
    }

    protected internal override TransactionExitPointType? getExitPointType() {
        return TransactionExitPointType.JMS;
    }
}

/// <summary>
/// Same flow as the EMS entry interceptor, except that the message is read through
/// TibcoRVMessageReflector; both report the DOTNET_JMS entry point type and check the same
/// "ralbevelheader" property.
/// </summary>
internal class TibcoRVEntryInterceptor : ATransactionEntryPointInterceptor, IInterceptor, ICachedInterceptor {
    public const string Name = "TIBCO.Rendezvous Callback";
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.TibcoRVEntryInterceptor");
    private JMSMessage _message;

    public override string getName() {
        return Name;
    }

    public override string getDescription() {
        return "TIBCO.Rendezvous Callback Interceptor";
    }

    public override string getEntryPointType() {
        return TransactionEntryPointTypeString.DOTNET_JMS;
    }

    public new object? MethodBegin(MethodExecutionEnv env) {
        Log.Trace("TIBCO.Rendezvous Callback transaction started");
        return onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
    }

    public new void MethodEnd(object? state, MethodExecutionEnv env) {
        Log.Trace("TIBCO.Rendezvous Callback transaction ended");
        onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (Exception?)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
    }

    protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string? className, IMatchPointPayload payload) {
        if (TransactionMonitoringService.getTransactionMonitor().getSnapshotService().hasMappingForClassName(className)) {
            return;
        }
        TransactionMonitoringService.getTransactionMonitor().getSnapshotService().addClassMapping(className, CallType.JMS_MESSAGE_LISTENER, "Message Listener - " + className);
    }

    private void initMessage(object[] paramValues) {
        // Same precondition as the EMS version: at least one parameter is required, and a null
        // first parameter keeps the previous _message.
        object param = paramValues[0];
        if (param != null) {
            _message = new JMSMessage(new TibcoRVMessageReflector(param));
        }
    }

    protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object? invokedObject, string? className, string? methodName, object[] paramValues, int transformationId) {
        initMessage(paramValues);
        return _message;
    }

    public override int getInterceptorId() {
        return -1;
    }

    public override void Cleanup() {
        _message = null;
        base.Cleanup();
    }

    /// <summary>
    /// The header counts as found only when a message exists and its "ralbevelheader" property
    /// is non-null.
    /// </summary>
    protected internal override bool isCorrelationHeaderFound(object? invokedObject, string? className, string? methodName, object[] paramValues) {
        initMessage(paramValues);
        return _message != null && _message.getStringProperty("ralbevelheader") != null;
    }
}

/// <summary>
/// Rendezvous sends follow the EMS send flow with two differences: the header carrier is the first
/// parameter, and the header is written through AddField.
/// </summary>
internal class TibcoRVSendInterceptor : AFastTransactionExitPointInterceptor, IInterceptor {
    public const string Name = "TIBCO.Rendezvous exit send";
    /// <summary>
    /// Holds "AddField", the method invoked by reflection on the Rendezvous message to attach the
    /// header.
    /// </summary>
    private const string RVSetObjectProperty = "AddField";
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.TibcoRVSendInterceptor");
    [ThreadStatic]
    private static BackendResolvers.TibcoRVResolver _resolver;

    public string? TransactionName { get; set; }

    protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string? className, string? methodName, object[] paramValues, int transformationId) {
        return new CurrentExitCall(aFastTransactionExitPointInterceptor);
    }

    public override int getInterceptorId() {
        return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.TibcoRVSendInterceptor);
    }

    public override string getName() {
        return Name;
    }

    public override string getDescription() {
        return "TIBCO.Rendezvous exit send Interceptor";
    }

    public bool IsExit => true;

    public new object? MethodBegin(MethodExecutionEnv env) {
        Log.Trace("TIBCO.Rendezvous exit send transaction started");
        return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
    }

    public new void MethodEnd(object? state, MethodExecutionEnv env) {
        Log.Trace("TIBCO.Rendezvous exit send transaction ended");

        onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
        // Same per-thread reset as the EMS sender, done after end processing has used the
        // resolver.
        _resolver = null;
    }

    protected internal override bool isMetricsReporter() {
        return true;
    }

    protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall) {
        return true;
    }

    protected internal BackendResolvers.TibcoRVResolver GetResolver(object?[] paramValues) {
        return _resolver ??= new BackendResolvers.TibcoRVResolver(paramValues);
    }

    protected internal override IFastBackendResolver getBackendResolver(
        object?invokedObject,
        string?className,
        string?methodName,
        object?[] paramValues,
        Exception?thrownException,
        object?returnValue,
        IRequestDataStore?context,
        CurrentExitCall?exitCall
    ) {
        return GetResolver(paramValues);
    }

    protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId) {
        return true;
    }

    protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId) {
        return false;
    }

    protected internal override object getHeaderCarrier(object? invokedObject, object?[] paramValues, object? returnValue) {
        // The outgoing message is the first parameter, so any non-empty parameter array yields a
        // carrier.
        if (paramValues.Length < 1) {
            return null;
        }
        return paramValues[0];
    }

    protected internal override string? produceCorrelationHeader(ICurrentTransactionContext? context) {
        if (context == null) {
            return TransactionCorrelator.getDisablingCorrelationHeader();
        }
        return TransactionCorrelator.getCorrelationHeader(context, context.getCurrentExitCall());
    }

    protected internal override void setHeaderOnCarrier(object? carrier, string headerName, string? headerValue) {
        // The Type array selects the AddField(string, string) overload, so the header value is
        // added as a string field.
        ReflectionUtility.invokeSimpleMethodGetter(carrier, RVSetObjectProperty, new Type[] { typeof(string), typeof(string) }, new object[] { headerName, headerValue });
    }

    protected internal override void addBackendCallDetailsForSnapshot(
        CurrentExitCall? currentExitCall,
        object? invokedObject,
        string? className,
        string? methodName,
        object?[] paramValues,
        Exception? thrownException,
        object? returnValue,
        SnapshotExitCall? exitCallDetail
    ) {
        exitCallDetail.setDetailString(GetResolver(paramValues).GetDestination(invokedObject));
    }

    protected internal override TransactionExitPointType? getExitPointType() {
        return TransactionExitPointType.JMS;
    }
}
