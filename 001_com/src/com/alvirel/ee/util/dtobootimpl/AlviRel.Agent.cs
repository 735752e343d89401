/*
 * Declares shared vocabulary types and contracts without method bodies: four enums (event
 * messages, event types, notification severities, string-match kinds) and interfaces for memory
 * sizing, self-monitoring collectors, SQL character classification, an SDK logger, span and
 * baggage propagation, and lazy values with member injection. The pieces connect through their
 * signatures. IMemoryCalculator produces an ObjectHistogram, which is the type
 * IObjectSummaryLogger consumes. OtelSdk builds an OtelTraceContextProvider from a span name, a
 * propagator and attributes, then takes that provider to create incoming or outgoing OtelSpan
 * instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.DirectoryServices;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Messaging;
using System.Net.Http;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceProcess;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Xml.Serialization;

namespace com.alvirel.ee.util.dtobootimpl
{
    /// <summary>
    /// Members have implicit ordinals from 0, so SERVER_STARTUP is 0 and is also
    /// default(EventMessageBoot), and UNKNOWN is 26. Inserting or reordering members shifts every
    /// later number for any code that stores or casts them as integers.
    /// </summary>
    public enum EventMessageBoot
    {
        SERVER_STARTUP,
        SERVER_VM_STARTUP_OPTIONS_CHANGED,
        SERVER_VM_SYSTEM_PROPERTIES_CHANGED,
        SERVER_ENV_VARS_CHANGED,
        APP_AGENT_RESET_SUCCEEDED,
        APP_AGENT_RESET_FAILED,
        APP_AGENT_MOVE_NODE_SUCCEEDED,
        APP_AGENT_MOVE_NODE_FAILED,
        MACHINE_AGENT_RESET_SUCCEEDED,
        MACHINE_AGENT_AUTO_REGISTRATION_FAILED,
        MACHINE_AGENT_MOVE_NODE_SUCCEEDED,
        MACHINE_AGENT_MOVE_NODE_FAILED,
        /// <summary>
        /// These limit names also appear in EventTypeBoot under different ordinals (12 here, 33
        /// there), so converting between the two enums must go by name, not by integer cast.
        /// </summary>
        CONTROLLER_EVENT_UPLOAD_LIMIT_REACHED,
        CONTROLLER_RSD_UPLOAD_LIMIT_REACHED,
        CONTROLLER_PSD_UPLOAD_LIMIT_REACHED,
        /// <summary>
        /// Going by name has one gap: this member has no exact twin in EventTypeBoot, which spells
        /// it CONTROLLER_METRIC_REG_LIMIT_REACHED.
        /// </summary>
        CONTROLLER_METRIC_REGISTRATION_LIMIT_REACHED,
        CONTROLLER_METRIC_DATA_BUFFER_OVERFLOW,
        CONTROLLER_ERROR_ADD_REG_LIMIT_REACHED,
        CONTROLLER_ASYNC_ADD_REG_LIMIT_REACHED,
        CONTROLLER_STACKTRACE_ADD_REG_LIMIT_REACHED,
        CONTROLLER_MEMORY_ADD_REG_LIMIT_REACHED,
        CONTROLLER_TRACKED_OBJECT_ADD_REG_LIMIT_REACHED,
        CONTROLLER_COLLECTIONS_ADD_REG_LIMIT_REACHED,
        CONTROLLER_SEP_ADD_REG_LIMIT_REACHED,
        DEADLOCK,
        JVM_CRASHED,
        UNKNOWN
    }

    /// <summary>
    /// Implicit ordinals run from ERROR = 0 to OVERAGE_EVENT_TYPE_DISCOVERED = 150, so
    /// default(EventTypeBoot) is ERROR, not UNKNOWN.
    /// </summary>
    public enum EventTypeBoot
    {
        ERROR,
        APPLICATION_ERROR,
        APPLICATION_INFO,
        STALL,
        BT_SLA_VIOLATION,
        DEADLOCK,
        MEMORY_LEAK,
        MEMORY_LEAK_DIAGNOSTICS,
        LOW_HEAP_MEMORY,
        ALERT,
        CUSTOM,
        APP_SERVER_RESTART,
        CLR_CRASH,
        BT_SLOW,
        SYSTEM_LOG,
        INFO_INSTRUMENTATION_VISIBILITY,
        AGENT_EVENT,
        DB_SERVER_PARAMTER_CHANGE,
        INFO_BT_SNAPSHOT,
        AGENT_STATUS,
        SERIES_SLOW,
        SERIES_ERROR,
        ACTIVITY_TRACE,
        OBJECT_CONTENT_SUMMARY,
        DIAGNOSTIC_SESSION,
        HIGH_END_TO_END_LATENCY,
        APPLICATION_CONFIG_CHANGE,
        APPLICATION_DEPLOYMENT,
        AGENT_DIAGNOSTICS,
        MEMORY,
        LICENSE,
        CONTROLLER_AGENT_VERSION_INCOMPATIBILITY,
        AGENT_CONFIGURATION_ERROR,
        CONTROLLER_EVENT_UPLOAD_LIMIT_REACHED,
        CONTROLLER_RSD_UPLOAD_LIMIT_REACHED,
        CONTROLLER_PSD_UPLOAD_LIMIT_REACHED,
        CONTROLLER_METRIC_REG_LIMIT_REACHED,
        CONTROLLER_METRIC_DATA_BUFFER_OVERFLOW,
        CONTROLLER_ERROR_ADD_REG_LIMIT_REACHED,
        CONTROLLER_ASYNC_ADD_REG_LIMIT_REACHED,
        CONTROLLER_STACKTRACE_ADD_REG_LIMIT_REACHED,
        CONTROLLER_MEMORY_ADD_REG_LIMIT_REACHED,
        CONTROLLER_TRACKED_OBJECT_ADD_REG_LIMIT_REACHED,
        CONTROLLER_COLLECTIONS_ADD_REG_LIMIT_REACHED,
        CONTROLLER_SEP_ADD_REG_LIMIT_REACHED,
        AGENT_METRIC_REG_LIMIT_REACHED,
        AGENT_ADD_BLACKLIST_REG_LIMIT_REACHED,
        AGENT_ASYNC_ADD_REG_LIMIT_REACHED,
        AGENT_ERROR_ADD_REG_LIMIT_REACHED,
        AGENT_METRIC_BLACKLIST_REG_LIMIT_REACHED,
        DISK_SPACE,
        INTERNAL_UI_EVENT,
        ALVIREL_DATA,
        ALVIREL_INTERNAL_DIAGNOSTICS,
        ALVIREL_CONFIGURATION_WARNINGS,
        AZURE_AUTO_SCALING,
        POLICY_OPEN,
        POLICY_OPEN_WARNING,
        POLICY_OPEN_CRITICAL,
        POLICY_CLOSE,
        POLICY_CLOSE_WARNING,
        POLICY_CLOSE_CRITICAL,
        POLICY_UPGRADED,
        POLICY_DOWNGRADED,
        POLICY_CONTINUES_WARNING,
        POLICY_CONTINUES_CRITICAL,
        POLICY_CANCELLED,
        POLICY_CANCELED_WARNING,
        POLICY_CANCELED_CRITICAL,
        RESOURCE_POOL_LIMIT,
        EUM_CLOUD_BROWSER_EVENT,
        EUM_CLOUD_SYNTHETIC_BROWSER_EVENT,
        EUM_CLOUD_SYNTHETIC_HEALTHY_EVENT,
        EUM_CLOUD_SYNTHETIC_WARNING_EVENT,
        EUM_CLOUD_SYNTHETIC_CONFIRMED_WARNING_EVENT,
        EUM_CLOUD_SYNTHETIC_ONGOING_WARNING_EVENT,
        EUM_CLOUD_SYNTHETIC_ERROR_EVENT,
        EUM_CLOUD_SYNTHETIC_CONFIRMED_ERROR_EVENT,
        EUM_CLOUD_SYNTHETIC_ONGOING_ERROR_EVENT,
        EUM_CLOUD_SYNTHETIC_PERF_HEALTHY_EVENT,
        EUM_CLOUD_SYNTHETIC_PERF_WARNING_EVENT,
        EUM_CLOUD_SYNTHETIC_PERF_CONFIRMED_WARNING_EVENT,
        EUM_CLOUD_SYNTHETIC_PERF_ONGOING_WARNING_EVENT,
        EUM_CLOUD_SYNTHETIC_PERF_CRITICAL_EVENT,
        EUM_CLOUD_SYNTHETIC_PERF_CONFIRMED_CRITICAL_EVENT,
        EUM_CLOUD_SYNTHETIC_PERF_ONGOING_CRITICAL_EVENT,
        MOBILE_SNAPSHOT_IOS_EVENT,
        MOBILE_SNAPSHOT_ANDROID_EVENT,
        MOBILE_CRASH_IOS_EVENT,
        MOBILE_CRASH_ANDROID_EVENT,
        MOBILE_NEW_CRASH_EVENT,
        THREAD_DUMP_ACTION_STARTED,
        THREAD_DUMP_ACTION_END,
        THREAD_DUMP_ACTION_FAILED,
        HTTP_REQUEST_ACTION_STARTED,
        HTTP_REQUEST_ACTION_END,
        HTTP_REQUEST_ACTION_FAILED,
        CUSTOM_EMAIL_ACTION_STARTED,
        CUSTOM_EMAIL_ACTION_END,
        CUSTOM_EMAIL_ACTION_FAILED,
        RUN_LOCAL_SCRIPT_ACTION_STARTED,
        RUN_LOCAL_SCRIPT_ACTION_END,
        RUN_LOCAL_SCRIPT_ACTION_FAILED,
        RUNBOOK_DIAGNOSTIC_SESSION_STARTED,
        RUNBOOK_DIAGNOSTIC_SESSION_END,
        RUNBOOK_DIAGNOSTIC_SESSION_FAILED,
        CUSTOM_ACTION_STARTED,
        CUSTOM_ACTION_END,
        CUSTOM_ACTION_FAILED,
        NORMAL,
        SLOW,
        VERY_SLOW,
        BUSINESS_ERROR,
        ALREADY_ADJUDICATED,
        ADJUDICATION_CANCELLED,
        EMAIL_SENT,
        SMS_SENT,
        SNOOZE_START,
        SNOOZE_END,
        APPLICATION_CRASH,
        EUM_INTERNAL_ERROR,
        APPLICATION_DISCOVERED,
        TIER_DISCOVERED,
        NODE_DISCOVERED,
        MACHINE_DISCOVERED,
        BT_DISCOVERED,
        SERVICE_ENDPOINT_DISCOVERED,
        BACKEND_DISCOVERED,
        WARROOM_NOTE,
        MACHINE_AGENT_LOG,
        NETWORK,
        DEV_MODE_CONFIG_UPDATE,
        EMAIL_ACTION_FAILED,
        /// <summary>
        /// UNKNOWN is not the last member; its ordinal is 133, and the members after it follow on
        /// at 134 and up.
        /// </summary>
        UNKNOWN,
        UNIVERSAL_AGENT_STARTUP,
        UNIVERSAL_AGENT_SHUTDOWN,
        UNIVERSAL_AGENT_EXECUTE_RULE,
        CONTROLLER_METADATA_REGISTRATION_LIMIT_REACHED,
        JIRA_ACTION_STARTED,
        JIRA_ACTION_END,
        JIRA_ACTION_FAILED,
        ANOMALY_OPEN_CRITICAL,
        ANOMALY_OPEN_WARNING,
        ANOMALY_UPGRADED,
        ANOMALY_DOWNGRADED,
        ANOMALY_CLOSE_CRITICAL,
        ANOMALY_CLOSE_WARNING,
        ANOMALY_CANCELED_CRITICAL,
        ANOMALY_CANCELED_WARNING,
        KUBERNETES,
        OVERAGE_EVENT_TYPE_DISCOVERED
    }

    /// <summary>
    /// default(NotificationSeverityBoot) is INFO (0), so an unset field reads as INFO rather than
    /// UNKNOWN (3).
    /// </summary>
    public enum NotificationSeverityBoot
    {
        INFO,
        WARN,
        ERROR,
        UNKNOWN
    }

    /// <summary>
    /// default(StringMatchBootType) is STARTSWITH, so an uninitialized match kind behaves as that
    /// member, not as an absent choice.
    /// </summary>
    public enum StringMatchBootType
    {
        STARTSWITH,
        ENDSWITH,
        CONTAINS,
        EQUALS,
        REGEX,
        INLIST,
        NOT_EMPTY
    }
}

namespace com.alvirel.ee.util.memory
{
    public interface IMemoryCalculator
    {
        /// <summary>
        /// Both deepSize overloads return the size as a long. The second overload also receives a
        /// name and a numeric id alongside the root.
        /// </summary>
        long deepSize(object root);
        void enableContentSummaryLogging(bool enable);
        void enableObjectDumpLogging(bool enable);
        /// <summary>
        /// setSummaryLogger and getObjectContentSummary share the ObjectHistogram type with
        /// IObjectSummaryLogger.logObjectSummary, so a summary read from the calculator can be
        /// handed directly to the logger.
        /// </summary>
        void setSummaryLogger(IObjectSummaryLogger summaryLogger);
        void setContentLogger(IObjectContentLogger contentLogger);
        void setMaxStackDepth(int stackDepthLimit);
        void setMaxObjectsToVisit(int objectsToLimit);
        void setMaxObjectsToLOg(int maxObjectsToLog);
        long deepSize(object root, string name, long id);
        ObjectHistogram getObjectContentSummary();
    }

    public interface IObjectSummaryLogger
    {
        void logObjectSummary(ObjectHistogram objectContentSummary);
    }
}

namespace com.alvirel.ee.util.selfmonitoring
{
    /// <summary>
    /// Despite the method name, the single argument is a transaction name. A class implementing
    /// this and IInstrumentationPointCollector gets two collectInstrumentationPoint overloads that
    /// differ in parameter count, so they do not clash.
    /// </summary>
    public interface IBusinessTransactionNameCollector
    {
        void collectInstrumentationPoint(string btName);
    }

    public interface IInstrumentationPointCollector
    {
        void collectInstrumentationPoint(string className, string methodName);
    }

    public interface IInstrumentationPointPayloadCollector
    {
        void collectPayload(string className, string methodName, object payload);
        /// <summary>
        /// Removal receives only the payload object, not the class and method names given at
        /// collection, so that object is the only key available for finding the entry.
        /// </summary>
        void removePayload(object payload);
    }
}

namespace com.alvirel.ee.util.sql
{
    /// <summary>
    /// Each predicate sees one char with no surrounding text, so any classification has to be
    /// decidable character by character.
    /// </summary>
    public interface DBConfig
    {
        bool isIdentifierCharacter(char ch);
        bool supportsUUID();
        bool isStringLiteralQuote(char ch);
        bool isIdentifierQuote(char ch);
    }
}

namespace com.alvirel.instrumentation.sdk.logging
{
    /// <summary>
    /// Every level from debug to fatal has a plain and an exception overload, and only debug and
    /// trace have params variants. Only debug, info and trace expose an is-enabled query, which
    /// callers can check before building costly arguments.
    /// </summary>
    public interface ISDKLogger
    {
        void debug(string msg);
        void debug(string msg, Exception t);
        void debugParams(string msg, params object[] objects);
        void error(string msg);
        void error(string msg, Exception t);
        void fatal(string msg);
        void fatal(string msg, Exception t);
        void info(string msg);
        void info(string msg, Exception t);
        void trace(string msg);
        void trace(string msg, Exception t);
        void traceParams(string msg, params object[] objects);
        void warn(string msg);
        void warn(string msg, Exception t);
        bool isDebugEnabled();
        bool isInfoEnabled();
        bool isTraceEnabled();
    }
}

namespace com.alvirel.opentelemetry.api
{
    public interface OtelBaggage
    {
        string getEntryValue(string entryKey);
    }

    public interface OtelBaggageEntry
    {
        string getKey();
        string getValue();
    }

    /// <summary>
    /// get and set take the carrier as object, so a carrier returned by getCarrier can be passed
    /// straight back, and its concrete type is left to the implementation.
    /// </summary>
    public interface OtelPropagator
    {
        object getCarrier();
        string get(object carrier, string key);
        void set(object carrier, string key, string value);
    }

    public interface OtelSdk
    {
        OtelSpan peekSpan();
        void endServerSpan();
        void endClientSpan();
        void endProducerSpan();

        void endConsumerSpan();

        OtelContext extractParentContext(OtelPropagator otelPropagator);

        OtelBaggage emptyBaggage();

        OtelBaggage extractBaggage(OtelContext otelContext, OtelPropagator otelPropagator);

        /// <summary>
        /// The provider type is written fully qualified because its namespace is not imported here.
        /// The two overloads differ only by the trailing isMQ flag.
        /// </summary>
        com.alvirel.opentelemetry.context.propagation.OtelTraceContextProvider createOtelTraceContextProvider(
            string spanName, OtelPropagator propagator, IList<OtelSpanAttribute> attributes);

        com.alvirel.opentelemetry.context.propagation.OtelTraceContextProvider createOtelTraceContextProvider(
            string spanName, OtelPropagator propagator, IList<OtelSpanAttribute> attributes, bool isMQ);

        OtelSpanAttribute createOtelSpanAttribute(string key, string value);

        void recordSpanError(Exception throwable);

        void setSpanErrorStatus(string errorDesc);

        /// <summary>
        /// Outgoing spans take an explicit parent span, while createIncomingSpan takes only the
        /// context provider.
        /// </summary>
        OtelSpan createOutgoingSpan(
            com.alvirel.opentelemetry.context.propagation.OtelTraceContextProvider contextProvider,
            OtelSpan parentSpan);

        OtelSpan createIncomingSpan(
            com.alvirel.opentelemetry.context.propagation.OtelTraceContextProvider contextProvider);

        /// <summary>
        /// Besides the logger name, level, message and exception, each record carries three
        /// correlation strings: btId, btName and requestGuid.
        /// </summary>
        void pushLogRecord(string loggerName, string level, string message, Exception throwable, string btId, string btName, string requestGuid);
    }

    public interface OtelSpan
    {
        void endSpan();

        /// <summary>
        /// With these four overloads, C# binds an int argument to the long version; for example,
        /// setAttribute("k", 5) calls the long overload, and a float goes to double.
        /// </summary>
        void setAttribute(string key, string value);
        void setAttribute(string key, long value);
        void setAttribute(string key, double value);
        void setAttribute(string key, bool value);
        void addBaggage(OtelBaggageEntry baggageEntry);

        OtelBaggageEntry getBaggageEntry(string key);

        void recordSpanError(Exception throwable);
        void setSpanErrorStatus(string errorDesc);

        bool isSpanPropagated();

        void setSpanPropagated(bool spanPropagated);
    }

    /// <summary>
    /// Only the key can be read back; the value supplied to OtelSdk.createOtelSpanAttribute has no
    /// getter on this interface.
    /// </summary>
    public interface OtelSpanAttribute
    {
        string getKey();
    }
}

namespace com.alvirel.opentelemetry.context.propagation
{
    /// <summary>
    /// The four getters mirror the four inputs of the longer OtelSdk.createOtelTraceContextProvider
    /// overload: span name, propagator, attribute list and MQ flag.
    /// </summary>
    public interface OtelTraceContextProvider
    {
        string provideSpanName();
        com.alvirel.opentelemetry.api.OtelPropagator provideAlvirelPropagator();
        IList<com.alvirel.opentelemetry.api.OtelSpanAttribute> provideAlvirelSpanAttributes();
        bool isMQType();
    }
}

namespace dagger
{
    /// <summary>
    /// Because T is covariant (out), a Lazy&lt;string&gt; can be used where a Lazy&lt;object&gt; is
    /// expected.
    /// </summary>
    public interface Lazy<out T>
    {
        T get();
    }

    /// <summary>
    /// Injects dependencies into the fields and methods of an instance that does not have an
    /// {@link Inject @Inject}-annotated constructor.
    /// </summary>
    public interface MembersInjector<in T>
    {
        /// <summary>
        /// Because T is contravariant (in), a MembersInjector&lt;object&gt; can be used where a
        /// MembersInjector&lt;string&gt; is expected.
        /// </summary>
        void injectMembers(T instance);
    }
}
