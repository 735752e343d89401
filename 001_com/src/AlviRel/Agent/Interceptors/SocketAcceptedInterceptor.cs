/*
 * Reports socket lifecycle and traffic events for network visibility through five interceptors
 * that share the ASocketInterceptor base. Each interceptor first checks isNetvizEnabled(). Only
 * when it is true does it write a trace line and pass the intercepted object and its class name to
 * the matching report method on the reporter from resolveSocketEventReporter(). Accepted and
 * connected events are reported from the end hook, after the intercepted method has returned.
 * Closed, read and write events are reported from the begin hook, before the call runs. No
 * interceptor carries state from begin to end: every begin hook returns null.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace AlviRel.Agent.Interceptors {
    /// <summary>
    /// Accepts are reported from onMethodEndTracked; the begin hook does nothing.
    /// </summary>
    internal class SocketAcceptedInterceptor : ASocketInterceptor {
        public const string Name = "Socket Accepted";
        /// <summary>
        /// Each interceptor has its own static logger category, so trace output for one socket
        /// event type can be enabled apart from the others.
        /// </summary>
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.SocketAcceptedInterceptor");

        public override int getInterceptorId() {
            // The id is looked up in FastInterceptorClassRegistry by this class's enum entry
            // rather than written as a literal, so each socket interceptor has its own registry
            // slot.
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.SocketAcceptedInterceptor);
        }

        public override string getName() {
            return Name;
        }

        public override string getDescription() {
            return "Socket Accepted Interceptor";
        }

        /// <summary>
        /// Returns null so no state is handed to the end hook; the accept is reported only after
        /// the intercepted call has finished.
        /// </summary>
        public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId) {
            return null;
        }

        public override void onMethodEndTracked(object? state, object invokedObject, string className, string methodName, object[] paramValues, Exception? thrownException, object? returnValue, int transformationId) {
            // With network visibility off, the hook returns before logging or resolving a
            // reporter, so a disabled feature costs one check per intercepted call.
            if (!isNetvizEnabled()) {
                return;
            }
            Log.Trace($"Netviz: Entered SocketAcceptedInterceptor: {methodName}");
            resolveSocketEventReporter().reportAcceptedSocketEventFromStream(invokedObject, className);
        }
    }

    internal class SocketClosedInterceptor : ASocketInterceptor {
        public const string Name = "Socket Closed";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.SocketClosedInterceptor");

        public override int getInterceptorId() {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.SocketClosedInterceptor);
        }

        public override string getName() {
            return Name;
        }

        public override string getDescription() {
            return "Socket Closed Interceptor";
        }

        public override object? onMethodBeginTracked(
            object invokedObject,
            string className,
            string methodName,
            object[] paramValues,
            int transformationId
        ) {
            // Closing is reported from the begin hook, so the report is made before the
            // intercepted close method runs.
            if (!isNetvizEnabled()) {
                return null;
            }
            Log.Trace($"Netviz: Entered SocketClosedInterceptor: {methodName}");
            resolveSocketEventReporter().reportClosedSocketEventFromStream(invokedObject, className);
            return null;
        }
    }

    internal class SocketConnectedInterceptor : ASocketInterceptor {
        public const string Name = "Socket Connected";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.SocketConnectedInterceptor");

        public override int getInterceptorId() {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.SocketConnectedInterceptor);
        }

        public override string getName() {
            return Name;
        }

        public override string getDescription() {
            return "Socket Connected Interceptor";
        }

        public override object? onMethodBeginTracked(
            object? invokedObject,
            string? className,
            string methodName,
            object[]? paramValues,
            int transformationId
        ) {
            // Connects are not handled here; the event is reported in onMethodEndTracked once the
            // connect call has returned.
            return null;
        }

        public override void onMethodEndTracked(
            object? state,
            object? invokedObject,
            string? className,
            string methodName,
            object[]? paramValues,
            Exception? thrownException,
            object? returnValue,
            int transformationId
        ) {
            if (!isNetvizEnabled()) {
                return;
            }
            Log.Trace($"Netviz: Entered SocketConnectedInterceptor: {methodName}");
            resolveSocketEventReporter().reportConnectSocketEventFromStream(invokedObject, className);
        }
    }

    internal class SocketReadInterceptor : ASocketInterceptor {
        public const string Name = "Socket Read";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.SocketReadInterceptor");

        public override int getInterceptorId() {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.SocketReadInterceptor);
        }

        public override string getName() {
            return Name;
        }

        public override string getDescription() {
            return "Socket Read Interceptor";
        }

        public override object? onMethodBeginTracked(object? invokedObject, string? className, string methodName, object[]? paramValues, int transformationId) {
            if (!isNetvizEnabled()) {
                return null;
            }
            // The trace message includes a new StackTrace of the current thread, which shows the
            // code path that issued the read.
            Log.Trace($"Netviz: Entered SocketReadInterceptor: {methodName}\n{new StackTrace()}");
            resolveSocketEventReporter().reportReadSocketEventFromStream(invokedObject, className);
            return null;
        }
    }

    internal class SocketWriteInterceptor : ASocketInterceptor {
        public const string Name = "Socket Write";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.SocketWriteInterceptor");

        public override int getInterceptorId() {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.SocketWriteInterceptor);
        }

        public override string getName() {
            return Name;
        }

        public override string getDescription() {
            return "Socket Write Interceptor";
        }

        /// <summary>
        /// Writes are reported from the begin hook, before the intercepted method runs, behind the
        /// same gate as reads.
        /// </summary>
        public override object? onMethodBeginTracked(object invokedObject, string? className, string methodName, object[]? paramValues, int transformationId) {
            if (!isNetvizEnabled()) {
                return null;
            }
            Log.Trace($"Netviz: Entered SocketWriteInterceptor: {methodName}\n{new StackTrace()}");
            resolveSocketEventReporter().reportWriteSocketEventFromStream(invokedObject, className);
            return null;
        }
    }
}
