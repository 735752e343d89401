/*
 * Pairs a resolver with cloud instance data lookups and a logger adapter. The constructor keeps
 * the resolver and puts a fresh lock object and the given logger into a background thread state
 * manager that the helper owns. requestCloudParameters returns null, and its response type carries
 * user data text and a string array of addresses. SimpleLogger forwards each call to a wrapped
 * logger. Error, fatal, info and warn calls that carry an IOException are lowered to debug
 * instead.
 */
using System.IO;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.logging;
using com.alvirel.ee.util.thread;

namespace com.alvirel.ee.agent.resolver {


    public class CloudInstanceDataWebServiceResolverHelper {

        /// <summary>
        /// 10*1000 milliseconds is a 10 second connect timeout.
        /// </summary>
        private const int CONNECT_TIMEOUT_MS = 10*1000;
        private readonly IResolver resolver;
        /// <summary>
        /// Created inline so the constructor can fill its executionControl and logger. Each helper
        /// gets its own instance, so no two helpers share a lock object.
        /// </summary>
        private ARequestThread.BackgroundThreadStateManager backgroundThreadStateMan = new ARequestThread.BackgroundThreadStateManager();

        internal CloudInstanceDataWebServiceResolverHelper(IResolver resolver, Logger log) {
            backgroundThreadStateMan.executionControl = new object();
            this.resolver = resolver;
            backgroundThreadStateMan.logger = log;
        }

        internal virtual void logConsoleOutputErrorStream() {
        }

        internal virtual void retrieveReader() {
        }


        /// <summary>
        /// Result of a cloud parameters request: user data as a single string and addresses as a
        /// string array.
        /// </summary>
        public class WebServiceResponse {
            public string userData;
            public string[] ipAddresses;

            internal sealed class DependencyManagement {
                internal RawMetricValue mandatoryValue;
            }
        }
        internal virtual WebServiceResponse requestCloudParameters(bool blockUntilSuccess, bool userData) {

        return null;
        }

        internal void destroy() {
        }

        /// <summary>
        /// Decorator over another logger, reached through loggerImpl.delegateLogger. Level checks,
        /// trace and debug pass through unchanged.
        /// </summary>
        internal class SimpleLogger : Logger {

            private com.alvirel.ee.agent.util.collection.hppc.OutputStreamLogger.OutputStreamLoggerInner loggerImpl = new com.alvirel.ee.agent.util.collection.hppc.OutputStreamLogger.OutputStreamLoggerInner();

            /// <summary>
            /// The wrapped logger must not be null, since every method dereferences it without a
            /// check.
            /// </summary>
            public SimpleLogger(Logger logger) {
                loggerImpl.delegateLogger = logger;
            }

            public virtual void debug(string message, System.Exception t) {
                loggerImpl.delegateLogger.debug(message, t);
            }
            public virtual void debug(string message) {
                loggerImpl.delegateLogger.debug(message);
            }
            public virtual void error(string message, System.Exception t) {

                // The is test also matches IOException subclasses. For example, a
                // FileNotFoundException passed to error is logged at debug level, not error.
                if (t is IOException)
                    loggerImpl.delegateLogger.debug(message, t);
                else
                    loggerImpl.delegateLogger.error(message, t);
            }
            /// <summary>
            /// Without an exception there is nothing to test, so the message keeps error level.
            /// </summary>
            public virtual void error(string message) {
                loggerImpl.delegateLogger.error(message);
            }
            public virtual void fatal(string message, System.Exception t) {
                // Same rule as error: an IOException never reaches fatal level.
                if (t is IOException)
                    loggerImpl.delegateLogger.debug(message, t);
                else
                    loggerImpl.delegateLogger.fatal(message, t);
            }
            public virtual void fatal(string message) {
                loggerImpl.delegateLogger.fatal(message);
            }
            public virtual void info(string message, System.Exception t) {
                // Same rule again: an IOException is logged at debug rather than info.
                if (t is IOException)
                    loggerImpl.delegateLogger.debug(message, t);
                else
                    loggerImpl.delegateLogger.info(message, t);
            }
            public virtual void info(string message) {
                loggerImpl.delegateLogger.info(message);
            }
            public virtual bool isDebugEnabled() {
                return loggerImpl.delegateLogger.isDebugEnabled();
            }
            public virtual bool isInfoEnabled() {
                return loggerImpl.delegateLogger.isInfoEnabled();
            }

            public virtual bool isTraceEnabled() {
                return loggerImpl.delegateLogger.isTraceEnabled();
            }

            public virtual void trace(string message, System.Exception t) {
                loggerImpl.delegateLogger.trace(message, t);
            }
            public virtual void trace(string message) {
                loggerImpl.delegateLogger.trace(message);
            }
            public virtual void warn(string message, System.Exception t) {
                // A warning caused by an IOException is also lowered to debug.
                if (t is IOException)
                    loggerImpl.delegateLogger.debug(message, t);
                else
                    loggerImpl.delegateLogger.warn(message, t);
            }
            public virtual void warn(string message) {
                loggerImpl.delegateLogger.warn(message);
            }


        }

    }
}
