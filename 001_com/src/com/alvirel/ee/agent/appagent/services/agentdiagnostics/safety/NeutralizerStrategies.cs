/*
 * Two neutralizer strategies for instrumentation points that also listen for transaction-monitor
 * hot disable and enable. BreakNeutralizerStrategy trips a breaker for the running transformation
 * and sends one error event per trip. ReTransformNeutralizerStrategy has only empty members.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using System;
using AlviRel.Agent.Services.Safety;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{
    public class BreakNeutralizerStrategy : NeutralizerStrategy, IBTDataLifecycleListener
    {
        private const String _defaultErrorDescription = ""; //any user message attached to event

        private BreakTracker breaker = new BreakTracker();
        private ErrorEventSender eventSender = new ErrorEventSender();

        /// <summary>
        /// Both the disabled check and the breaker use TransformationTracker's current
        /// transformation id, not the transformationId argument. className and methodName only feed
        /// the error event.
        /// </summary>
        public virtual void blacklistInstrumentationPoint(String className, String methodName, int transformationId)
        {
            // The event is sent only while the breaker for that id is not yet disabled, so a later
            // call for an already-broken id sends nothing.
            if (!BreakTracker.isDisabled(TransformationTracker.CurrentTransformationId))
            {
                breaker.throwBreaker(TransformationTracker.CurrentTransformationId);
                eventSender.sendErrorEvent(className, methodName, _defaultErrorDescription);
            }
        }

        /// <summary>
        /// Replacing the sender only affects events sent after this call, so set it before any
        /// blacklisting.
        /// </summary>
        public virtual void setEventSender(ErrorEventSender eventSender)
        {
            this.eventSender = eventSender;
        }

        /// <summary>
        /// Resets the breaker; reset() below does not touch it.
        /// </summary>
        public virtual void revertAllInstrumentationNeutralization()
        {
            breaker.reset();
        }

        public virtual void reset() {}

        public virtual void onTransactionMonitorHotDisable() { }

        public virtual void onTransactionMonitorHotEnable() { }
    }

    internal class ReTransformNeutralizerStrategy : NeutralizerStrategy, IBTDataLifecycleListener
    {
        internal ReTransformNeutralizerStrategy() { }

        public virtual void blacklistInstrumentationPoint(String className, String methodName, int transformationId) { }

        public virtual void revertAllInstrumentationNeutralization() { }

        public virtual void reset() { }

        public virtual void onTransactionMonitorHotDisable() { }

        public virtual void onTransactionMonitorHotEnable() { }
    }
}
