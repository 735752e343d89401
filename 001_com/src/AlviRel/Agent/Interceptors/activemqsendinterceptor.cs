/*
 * Instruments an ActiveMQ send call as a JMS exit point. It reports metrics, resolves the backend
 * from the call's arguments when the method begins, and puts the correlation header on the
 * outgoing message before the send runs. The second argument of the send is taken as the message
 * that carries the header, and the header is written by reflectively calling that message's
 * SetObjectProperty method. Snapshot exit-call details record the destination that the resolver
 * reads from the invoked object.
 */
namespace AlviRel.Agent.Interceptors;

using System;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.wcf;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using Conf;
using AlviRel.Agent.Interceptors.BackendResolvers;

internal class ActiveMQSendInterceptor : AFastTransactionExitPointInterceptor, IInterceptor {

    private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.tm.ActiveMQSendInterceptor");
    public const string Name = "ActiveMQ exit send";
    public string TransactionName { get; set; }

    private const string NMSSetObjectProperty = "SetObjectProperty";

    protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId) {
        return new CurrentExitCall(aFastTransactionExitPointInterceptor);
    }

    public override int getInterceptorId() => FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.ActiveMQSendInterceptor);

    public override string getName() => Name;

    public override string getDescription() => "ActiveMQ exit send Interceptor";

    public bool IsExit => true;

    public object MethodBegin(MethodExecutionEnv env) {
        Log.Trace($"{Name} transaction started");
        // The arguments are converted before they reach the tracked base path, and correlation
        // happens during this begin call.
        return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
    }

    public void MethodEnd(object state, MethodExecutionEnv env) {
        Log.Trace($"{Name} transaction ended");
        onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
    }

    protected internal override bool isMetricsReporter() {
        return true;
    }

    /// <summary>
    /// Resolving the backend at begin means the resolver works from the arguments before the send
    /// executes.
    /// </summary>
    protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall) {
        return true;
    }

    /// <summary>
    /// Each call gets a resolver built from its own arguments.
    /// </summary>
    protected internal ActiveMQResolver GetResolver(object[] paramValues) => new ActiveMQResolver(paramValues);

    /// <summary>
    /// A new resolver is built for each call from that call's arguments, so no resolver state is
    /// shared between sends.
    /// </summary>
    protected internal override com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall) {
        return GetResolver(paramValues);
    }

    /// <summary>
    /// The header is added at begin and not at end, because the message has to carry it before it
    /// is sent.
    /// </summary>
    protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId) {
        return true;
    }

    protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId) {
        return false;
    }

    protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue) {
        // The carrier is the second argument, and with fewer than two arguments there is no
        // carrier and null is returned.
        if (paramValues == null || paramValues.Length < 2) {
            return null;
        }

        return paramValues[1];
    }

    protected internal override string produceCorrelationHeader(ICurrentTransactionContext context) {
        // With no current transaction context, a disabling header is produced instead of a normal
        // correlation header.
        if (context == null) {
            return TransactionCorrelator.getDisablingCorrelationHeader();
        }

        return TransactionCorrelator.getCorrelationHeader(context, context.getCurrentExitCall());
    }

    protected internal override void setHeaderOnCarrier(object carrier, string headerName, string headerValue) {
        // Looks up SetObjectProperty(string, object) on the carrier and invokes it with the header
        // name and value.
        var paramTypes = new Type[] { typeof(string), typeof(object) };
        object[] objArray = { headerName, headerValue };
        ReflectionUtility.invokeSimpleMethodGetter(carrier, NMSSetObjectProperty, paramTypes, objArray);
    }

    protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail) {
        // Builds a fresh resolver from the arguments and records, as the exit-call detail string,
        // the destination it reads from the invoked object.
        var destination = GetResolver(paramValues).GetDestination(invokedObject);
            
        exitCallDetail.setDetailString(destination);
    }

    protected internal override TransactionExitPointType? getExitPointType() {
        return TransactionExitPointType.JMS;
    }
}
