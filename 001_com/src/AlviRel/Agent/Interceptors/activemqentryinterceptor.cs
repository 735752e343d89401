/*
 * Starts an entry-point business transaction when an ActiveMQ message listener callback runs,
 * taking the callback's first argument as the received message. The message is wrapped in a
 * JMSMessage over an NMS reflector. Both the correlation check and initPayLoad call initMessage,
 * so whichever runs first builds the wrapper and the other reuses it until Cleanup clears it.
 * Snapshots get a "Message Listener" display name once per listener class.
 */
namespace AlviRel.Agent.Interceptors;

using System;
using AlviRel.Agent;
using AlviRel.Common.Utilities;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.services;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.wcf;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using Conf;

internal class ActiveMQEntryInterceptor: ATransactionEntryPointInterceptor, IInterceptor, ICachedInterceptor {

    private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.tm.ActiveMQEntryInterceptor");
    public const string Name = "ActiveMQ Callback";
    /// <summary>
    /// Cached wrapper for the current message; it stays null until initMessage sees a non-null
    /// first argument.
    /// </summary>
    private JMSMessage _message;

    public override string getName() => Name;

    public override string getDescription() => "ActiveMQ Callback Interceptor";

    public override string getEntryPointType() => TransactionEntryPointTypeString.DOTNET_JMS;

    public override void Cleanup() {
        _message = null;
        base.Cleanup();
    }

    protected internal override bool isCorrelationHeaderFound(object invokedObject, string className, string methodName, object[] paramValues) {
        initMessage(paramValues);
        // Correlation depends on the header being present among the message's string properties,
        // and a missing message counts as not correlated.
        return _message != null && _message.getStringProperty("ralbevelheader") != null;
    }

    public object MethodBegin(MethodExecutionEnv env) {
        Log.Trace($"{Name} transaction started");
        return onMethodBegin(env.This, env.DeclaringType, env.MethodName, env.ParameterValues, env.CurrentTransformationContextId);
    }

    public void MethodEnd(object state, MethodExecutionEnv env) {
        Log.Trace("ActiveMQ Callback transaction ended");
        onMethodEnd(state, env.This, env.DeclaringType, env.MethodName, env.ParameterValues, (Exception)env.Exception, env.Returnvalue, env.CurrentTransformationContextId);
    }

    protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload) {
        // Registers the mapping only the first time a class name is seen, for example "Message
        // Listener - MyListener".
        if (TransactionMonitoringService.getTransactionMonitor().getSnapshotService().hasMappingForClassName(className)) {
            return;
        }

        TransactionMonitoringService.getTransactionMonitor().getSnapshotService().addClassMapping(className, CallType.JMS_MESSAGE_LISTENER, "Message Listener - " + className);
    }

    private void initMessage(object[] paramValues) {
        if (_message == null) {
            // Reads the first argument, so paramValues must hold at least one element. A null
            // message leaves _message null, and later calls try again.
            var message = paramValues[0];
            if (message != null) {
                _message = new JMSMessage(new NMSMessageReflector(message));
            }
        }
    }

    protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId) {
        initMessage(paramValues);
        // The message wrapper itself is the match-point payload, and it is null when there is no
        // message.
        return _message;
    }

    public override int getInterceptorId() {
        return -1;
    }
}
