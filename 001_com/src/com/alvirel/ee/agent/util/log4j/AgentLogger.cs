/*
 * Routes error and warning calls that carry an exception through an error handler created for this
 * logger, and logs them through the base ADLogger only after the handler reports it has already
 * been called. The explicit IAgentLogger members turn Object messages into strings with "as", so
 * any non-string message becomes null. They then call the class's own methods, so interface error
 * and warn calls reach the same handler logic.
 */
using System;
using com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety;
using com.alvirel.ee.agent.appagent.services.agentdiagnostics.spi;
using AlviRel.Log;

namespace com.alvirel.ee.agent.util.log4j
{
//JABBA-IGNORE-FILE
    // ============================================================================
    // AgentLogger.cs
    //
    // Class for having .NET code log using the same Java technique as the Java Agent.
    //
    // Note that IAgentLogger derives from IAgentBootLogger in the
    // namespace com.alvirel.ee.agent.appagent.entrypoint.bciengine .
    // ============================================================================

    public class AgentLogger : ADLogger, IAgentLogger {
        /// <summary>
        /// Built in the constructor with this logger passed in; each AgentLogger has its own
        /// handler.
        /// </summary>
        private IAgentErrorHandler		errorHandler;

        public AgentLogger(ILogger logger) : base(logger)
        {
            this.errorHandler = new AgentErrorHandler(this);
        }

        public override void error(string msg, Exception t) {
            // Before the handler reports a prior call, the message goes to the handler with ERROR
            // level instead of being logged directly; after that, it goes to the base
            // implementation.
            if(errorHandler.safeIsHandleErrorAlreadyCalled()) {
                base.error(msg, t);
            } else {
                errorHandler.safeHandleError(msg, t, ADLevel.ERROR);
            }
        }

        public override void warn(string message, Exception t) {
            // Same pattern as error, with WARN passed as the level.
            if(errorHandler.safeIsHandleErrorAlreadyCalled()) {
                base.warn(message, t);
            } else {
                errorHandler.safeHandleError(message, t, ADLevel.WARN);
            }
        }


        // IAgentLogger Members

        string IAgentLogger.getName() {
            return getName();
        }
        void IAgentLogger.debug(Object message) {
            this.debug(message as string);
        }

        void IAgentLogger.debug(Object message, Exception t) {
            this.debug(message as string, t);
        }

        void IAgentLogger.error(Object message, Exception t) {
            error(message as string, t);
        }

        void IAgentLogger.warn(Object message, Exception t) {
            warn(message as string, t);
        }
    }	// End agent-side implementations of log4j-esque functionality
} // End using com.alvirel.ee.agent.util.log4j
