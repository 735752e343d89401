/*
 * Declares contracts and constants only, with no behavior: enums and interfaces in several
 * namespaces that other code implements or switches on. The spi interfaces cover atomics, locks,
 * conditions, schedulers, futures and HTTP responses. The analytics writer, for example, counts
 * dropped messages through IAgentAtomicLong and starts each sink task with a zero-delay schedule.
 * On destroy it polls each future's isDone, cancels with interruption, then calls shutdownNow. The
 * agentconfig enums AgentState and NetVizDMMMode share member names with the protobuf AgentState
 * and DMMode further down, which add fixed numbers and wire names.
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

namespace com.alvirel.ee.util.httpclient
{
    /// <summary>
    /// Three states rather than a bool, so that a setting left open (UNSPECIFIED) can be told apart
    /// from an explicit FALSE.
    /// </summary>
    public enum TrustManagerShouldDoDefaultValidation
    {
        TRUE,
        FALSE,
        UNSPECIFIED
    }
}

namespace com.alvirel.ee.util.logging
{
    /// <summary>
    /// Each level has a plain overload and one that also takes an exception; is-enabled checks
    /// exist only for debug, info and trace, not for warn, error or fatal.
    /// </summary>
    internal interface ILogger
    {
        void debug(string msg);
        void debug(string msg, Exception t);
        void error(string msg);
        void error(string msg, Exception t);
        void fatal(string msg);
        void fatal(string msg, Exception t);
        void info(string msg);
        void info(string msg, Exception t);
        void trace(string msg);
        void trace(string msg, Exception t);
        void warn(string msg);
        void warn(string msg, Exception t);
        bool isDebugEnabled();
        bool isInfoEnabled();
        bool isTraceEnabled();
    }
}

namespace com.alvirel.ee.util.serialize
{
    /// <summary>
    /// Turns an object into bytes and back; getContentType returns a string describing those bytes,
    /// to be sent alongside them.
    /// </summary>
    internal interface ObjectSerializer
    {
        byte[] marshalObject(object obj);
        object unmarshalObject(byte[] content);
        string getContentType();
    }
}

namespace com.alvirel.ee.util.spi
{
    /// <summary>
    /// The scheduler methods take this unit as nullable. WriterMaster.start passes MILLISECONDS
    /// with a delay of 0, so each sink writer task is scheduled to run at once.
    /// </summary>
    public enum AgentTimeUnit
    {
        MINUTES,
        SECONDS,
        MILLISECONDS,
        MICROSECONDS
    }

    public interface BlockAndWaitTimeSettable
    {
        void setBlockWaitAndCpuTimestamps(long blockTimestamp, long waitTimestamp, long cpuTimestamp);
    }

    public interface IAgentAtomicBoolean
    {
        void set(bool b);
        bool get();
        bool getAndSet(bool b);
        bool compareAndSet(bool expect, bool update);
    }

    public interface IAgentAtomicInteger
    {
        int get();
        void set(int value);
        int incrementAndGet();
        int decrementAndGet();
        int addAndGet(int toAdd);
        int getAndIncrement();
        int getAndDecrement();
        int getAndAdd(int time);
        int getAndSet(int i);
        bool compareAndSet(int expect, int update);
        int decrementValueAndGet(int value);
    }

    /// <summary>
    /// WriterMaster keeps its two drop counters in this type. flush calls incrementAndGet once per
    /// record dropped for size or for a full queue, and the getters read the counts with get, so
    /// nothing in the writer lowers them.
    /// </summary>
    public interface IAgentAtomicLong
    {
        long get();
        void set(long value);
        long addAndGet(long delta);
        long getAndSet(long newValue);
        long incrementAndGet();
        long getAndIncrement();
        long decrementValueAndGet(long value);
        bool compareAndSet(long expect, long update);
    }

    public interface IAgentAtomicReference<V>
    {
        V get();
        void set(V v);
        V getAndSet(V newValue);
    }

    /// <summary>
    /// A condition is obtained from IAgentLock.newCondition, so await and signalAll belong to the
    /// lock that created it.
    /// </summary>
    public interface IAgentCondition
    {
        void await();
        void signalAll();
    }

    internal interface IAgentLock
    {
        void acquireLock();
        void unlock();
        IAgentCondition newCondition();
    }

    /// <summary>
    /// Offers one-shot scheduling, for a runnable or a callable, plus fixed-rate and fixed-delay
    /// repetition; each returns a future through which the task is checked and cancelled.
    /// </summary>
    public interface IAgentScheduledExecutorService
    {
        IAgentScheduledFuture scheduleAtFixedRate(
            com.alvirel.ee.util.csspecific.threads.IAgentRunnable command, long initialDelay, long period,
            AgentTimeUnit? unit);

        IAgentScheduledFuture scheduleWithFixedDelay(
            com.alvirel.ee.util.csspecific.threads.IAgentRunnable command, long initialDelay, long delay,
            AgentTimeUnit? unit);

        IAgentScheduledFuture schedule(com.alvirel.ee.util.csspecific.threads.IAgentRunnable command, long delay,
            AgentTimeUnit? unit);

        IAgentScheduledFuture schedule(com.alvirel.ee.util.csspecific.threads.IAgentCallable command, long delay,
            AgentTimeUnit? unit);

        void shutdownNow();
        void shutdown();
        bool awaitTermination(long delay, AgentTimeUnit? unit);
    }

    /// <summary>
    /// WriterMaster counts a sink as running while isDone is false and waits on that count during a
    /// graceful destroy. It then cancels only futures not yet done, passing true so a running task
    /// may be interrupted. SinkWriterTask catches the resulting ThreadInterruptedException and
    /// closes its sink in its finally block.
    /// </summary>
    public interface IAgentScheduledFuture
    {
        bool cancel(bool mayInterruptIfRunning);
        bool cancel(int waitIfRunningTimeout);
        bool isCancelled();
        bool isDone();
        object get(long timeoutInMs);
    }

    /// <summary>
    /// Joins the scheduling service with the thread-pool remove call. WriterMaster obtains one from
    /// AgentSchedulerThreadPoolExecutorFactory with as many threads as there are sinks.
    /// </summary>
    public interface IAgentScheduledThreadPoolExecutor : IAgentScheduledExecutorService, IAgentThreadPoolExecutor
    {
        void setLogger(AlviRel.Log.ILogger logger);
        void look();
        void setLimit(int queueLimit);
        void setGuardAgainstNanoTimeInconsistencies();

        void
            setAgentSchedulerMeasurerProvider(
                com.alvirel.ee.util.csspecific.scheduler.IAgentSchedulerMeasurerProvider
                    agentSchedulerMeasurerProvider);
    }

    internal interface IAgentThread : com.alvirel.ee.util.csspecific.threads.IAgentRunnable
    {
        void start();
        void join();
        void setDaemon(bool on);
    }

    /// <summary>
    /// Created for reason of having a wrapper for ThreadPoolExecutor
    /// Original class from spi does not have this functionality so added here...
    /// </summary>
    public interface IAgentThreadPoolExecutor
    {
        bool remove(com.alvirel.ee.util.csspecific.threads.IAgentRunnable task);
    }

    internal interface IAgentVolatileLong
    {
        long get();
        void set(long newValue);
        long postIncrement();
        long preIncrement();
        long postDecrement();
        long preDecrement();
    }

    /// <summary>
    /// This interface abstract Java Response.
    /// </summary>
    public interface IHttpExecutionResponse
    {
        string getResponseBody();
        byte[] getResponseBytes();
        /// <summary>
        /// Exception details (isExceptionHappened, getExceptionMessage, getError) sit beside the
        /// HTTP status (isStatusNotOk, getStatusCode), so a caller checks both kinds of failure on
        /// one object.
        /// </summary>
        bool isExceptionHappened();
        string getExceptionMessage();
        bool isStatusNotOk();
        int getStatusCode();
        object getResponseProtobuf();
        Exception getError();
        long getRequestContentLength();
        bool isConnectionLimitActive();
    }

    internal interface IStringTokenizer
    {
        /// <summary>
        /// @return true if this instance has more unprocessed characters, false when all remaining text has been consumed.
        /// </summary>
        bool hasMoreElements();

        /// <summary>
        /// @return true if there are more tokens to process, false when all remaining text has been consumed.
        /// </summary>
        bool hasMoreTokens();

        /// <summary>
        /// @return the next token parsed from the input string. </summary>
        string nextToken();

        /// <summary>
        /// @return int the number of tokens.
        /// </summary>
        int countTokens();
    }
}

namespace com.alvirel.netviz.api.dto.agentconfig
{
    /// <summary>
    /// Holds the same two states as the protobuf AgentState below, but without wire numbers or
    /// protobuf names.
    /// </summary>
    public enum AgentState
    {
        ENABLED,
        DISABLED
    }

    public enum NetVizAgentConfigActionState
    {
        PENDING,
        FAILURE,
        SUCCESS,
        INPROGRESS
    }

    public enum NetVizAgentConfigActionType
    {
        STATECHANGE,
        DMMCHANGE,
        PCAP_TRIGGER,
        PCAP_SETTINGS,
        REGISTRATION_RESPONSE,
        DELETE
    }

    public enum NetVizDMMMode
    {
        KPI,
        DIAGNOSTIC,
        ADVANCED
    }
}

namespace com.alvirel.netviz.api.dto.constants
{
    public enum FileTransferProtocolType
    {
        SCP
    }
}

namespace com.alvirel.netviz.api.dto.metadata
{
    public enum CallChainDirection
    {
        ENTRY,
        EXIT
    }

    public enum FlowGroupType
    {
        UNMAPPED,
        MAPPED
    }
}

namespace com.alvirel.netviz.api.dto.metadata.types
{
    public enum CallChainInterconnectType
    {
        DIRECT,
        ONE_TERMINATION,
        PROXY,
        CROSS_APP
    }
}

namespace netvizagent.api.configuration.NetVizAgentCommunication
{
    /// <summary>
    /// Whether NetViz agent is enabled or disabled. If disabled, agent shuts down
    /// after sending a success response. If re-enabled, agent is able to respond
    /// to any <code>ConfigurationAction</code> and start packet capture, if needed.
    /// </summary>
    public enum AgentState
    {
        /// <summary>
        /// OriginalName keeps the protobuf name of each member, mapping Enabled to ENABLED. The
        /// numbers are the values on the wire, so renumbering a member would change how existing
        /// messages decode.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ENABLED")] Enabled = 0,
        [global::Google.Protobuf.Reflection.OriginalName("DISABLED")] Disabled = 1
    }

    public enum CaptureAction
    {
        /// <summary>
        /// Zero is the protobuf default for an enum field that was never set, and it goes to a
        /// placeholder. An unset action therefore reads as CaDummyField rather than Start.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("CA_DUMMY_FIELD")]
        CaDummyField = 0,
        [global::Google.Protobuf.Reflection.OriginalName("START")] Start = 1,
        [global::Google.Protobuf.Reflection.OriginalName("CANCEL")] Cancel = 2,
        [global::Google.Protobuf.Reflection.OriginalName("STATUS")] Status = 3
    }

    /// <summary>
    /// Status of configuration action.
    /// </summary>
    public enum ConfigStatus
    {
        /// <summary>
        /// Inprogress is the zero value, so a status field that was never set reads as in progress
        /// rather than as failure or success.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("INPROGRESS")] Inprogress = 0,
        [global::Google.Protobuf.Reflection.OriginalName("FAILURE")] Failure = 1,
        [global::Google.Protobuf.Reflection.OriginalName("SUCCESS")] Success = 2
    }

    /// <summary>
    /// Type of configuration. Useful for logging purpose at agent side.
    /// </summary>
    public enum ConfigurationType
    {
        /// <summary>
        /// Dmm has the zero value, so a message without a configuration type reads as a DMM
        /// configuration.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("DMM")] Dmm = 0,
        [global::Google.Protobuf.Reflection.OriginalName("STATE")] State = 1,
        [global::Google.Protobuf.Reflection.OriginalName("PCAP")] Pcap = 2,
        [global::Google.Protobuf.Reflection.OriginalName("AGENTID")] Agentid = 3
    }

    /// <summary>
    /// Mode in which DMM should run.
    /// </summary>
    public enum DMMode
    {
        /// <summary>
        /// Kpi is 0 and so is the mode reported when the field is absent; Diagnostic and Advanced
        /// must be set explicitly.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("KPI")] Kpi = 0,
        [global::Google.Protobuf.Reflection.OriginalName("DIAGNOSTIC")] Diagnostic = 1,
        [global::Google.Protobuf.Reflection.OriginalName("ADVANCED")] Advanced = 2
    }

    internal enum EntityType
    {
        [global::Google.Protobuf.Reflection.OriginalName("ET_DUMMY_FIELD")]
        EtDummyField = 0,
        [global::Google.Protobuf.Reflection.OriginalName("ET_APPLICATION")]
        EtApplication = 1,
        [global::Google.Protobuf.Reflection.OriginalName("ET_COMPONENT")] EtComponent = 2,
        [global::Google.Protobuf.Reflection.OriginalName("ET_UNRESOLVED")]
        EtUnresolved = 3
    }

    public enum EventsSeverity
    {
        /// <summary>
        /// As in CaptureAction, the placeholder at 0 keeps the real severities 1 to 4 from being
        /// the unset default. A missing severity reads as EsDummyField, not as EsInfo.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ES_DUMMY_FIELD")]
        EsDummyField = 0,
        [global::Google.Protobuf.Reflection.OriginalName("ES_INFO")] EsInfo = 1,
        [global::Google.Protobuf.Reflection.OriginalName("ES_WARN")] EsWarn = 2,
        [global::Google.Protobuf.Reflection.OriginalName("ES_ERR")] EsErr = 3,
        [global::Google.Protobuf.Reflection.OriginalName("ES_CRIT")] EsCrit = 4
    }

    internal enum EventsSubType
    {
        [global::Google.Protobuf.Reflection.OriginalName("EST_UNINITIALIZED")]
        EstUninitialized = 0,
        [global::Google.Protobuf.Reflection.OriginalName("EST_NETWORK")] EstNetwork = 1,
        [global::Google.Protobuf.Reflection.OriginalName("EST_PCAP")] EstPcap = 2
    }

    internal enum EventsType
    {
        /// <summary>
        /// The only member sits at 0, so a field left unset still reads as EtEvent.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ET_EVENT")] EtEvent = 0
    }

    public enum StorageOption
    {
        /// <summary>
        /// The placeholder at 0 means a missing storage option is neither Local nor Remote, so the
        /// caller must handle SoDummyField itself.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("SO_DUMMY_FIELD")]
        SoDummyField = 0,
        [global::Google.Protobuf.Reflection.OriginalName("LOCAL")] Local = 1,
        [global::Google.Protobuf.Reflection.OriginalName("REMOTE")] Remote = 2
    }
}
