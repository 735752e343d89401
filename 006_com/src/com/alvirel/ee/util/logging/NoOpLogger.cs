/*
 * A logger whose methods discard every message at every level. The enabled checks all return
 * false, so callers that test them first skip building messages.
 */
using System;




namespace com.alvirel.ee.util.logging {

    internal class NoOpLogger : ILogger {

        public virtual void debug(string msg) {
        }

        public virtual void debug(string msg, Exception t) {
        }

        public virtual void error(string msg) {
        }

        public virtual void error(string msg, Exception t) {
        }

        public virtual void fatal(string msg) {
        }

        public virtual void fatal(string msg, Exception t) {
        }

        public virtual void info(string msg) {
        }

        public virtual void info(string msg, Exception t) {
        }

        public virtual void trace(string msg) {
        }

        public virtual void trace(string msg, Exception t) {
        }

        public virtual void warn(string msg) {
        }

        public virtual void warn(string msg, Exception t) {
        }

        /// <summary>
        /// Returning false lets callers skip building messages they would discard anyway.
        /// </summary>
        public virtual bool isDebugEnabled() {
            return false;
        }

        public virtual bool isInfoEnabled() {
            return false;
        }

        public virtual bool isTraceEnabled() {
            return false;
        }
    }

}
