/*
 * Holds a call-stack sample type and several stubs that do no work or return fixed values. The
 * sample type stores a capture timestamp, the frame array with a reverse view over it, an optional
 * exit call and block, wait and CPU timestamps. It also keeps a lazily created map of per-loop
 * counters keyed by class and method, and can compare two samples by frames and lock state. It can
 * write itself line by line to a trace writer. The stubs cover transient-operation events, log
 * GUID tagging, root-node names and hotspot data, whose Count forwards to a nested object.
 */
using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.agent.commonservices.transientoperations;
using com.alvirel.ee.events;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.jmxservice.transientoperations
{
    public partial class JMXTransientOperationsHandler : ITransientSessionOperationsHandler
    {
        /// <summary>
        /// The scheduler argument is neither stored nor used.
        /// </summary>
        public JMXTransientOperationsHandler(ci globalScheduler)
        {
        }

        /// <summary>
        /// Always returns null, so callers get no list rather than an empty one.
        /// </summary>
        public virtual IList<tc> getEventsToSend()
        {
            return null;
        }
    }
}

namespace com.alvirel.ee.agent.appagent.services.logmonitoring.guidmonitor
{
    public class LogGuidInjectionManager
    {
        /// <summary>
        /// Creates a new instance on every call, so two calls never return the same object and no
        /// state can be shared through it.
        /// </summary>
        public static LogGuidInjectionManager getInstance()
        {
            return new LogGuidInjectionManager();
        }

        public void reset()
        {
        }

        public void onStart(string guid)
        {
        }

        public void onEnd()
        {
        }
    }

    public class LogGuidInjectionReflector
    {
        /// <summary>
        /// Always reports false whatever injector and format are passed, and tags nothing.
        /// </summary>
        public static bool safeTag(LogGuidInjector slf4JInjector, object format)
        {
            return false;
        }

        public static void safeUnTag(LogGuidInjector log4JInjector)
        {
        }
    }
}

namespace com.alvirel.ee.agent.appagent.services.logmonitoring
{
    public class LogCaptureHandler
    {
        /// <summary>
        /// A mutable static starting at 20; volatile makes a write from one thread visible to reads
        /// on others without locking.
        /// </summary>
        public static volatile int maxNewLoggers = 20;
    }
}

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
    public class CallStackSample : BlockAndWaitTimeSettable
    {
        /// <summary>
        /// Equals long.MinValue and marks "no service end point"; the two shorter constructors pass
        /// this value, so hasServiceEndPointId is false for them.
        /// </summary>
        public const long INVALID_SERVICE_END_POINT_ID = -9223372036854775808;
        private readonly long timestampInMilliSecs;
        /// <summary>
        /// Built once in the constructor over the same array that m_stackTrace holds, and never
        /// rebuilt later.
        /// </summary>
        private readonly ReverseArray<bm> m_reverseStackTrace;
        private long blockTimestamp;
        private long waitTimestamp;
        private bm[] m_stackTrace;
        private SnapshotExitCall m_exitCall;
        /// <summary>
        /// Stays null until the first updateLoopTracker call, so the read methods must check for
        /// null before using it.
        /// </summary>
        private ns<string, int?> m_loopTrackers;
        private long m_serviceEndPointId;
        private long m_cpuTimestamp;

        public CallStackSample(long timestampInMilliSecs, bm[] stackTrace) : this(timestampInMilliSecs, stackTrace, null, -9223372036854775808)
        {
        }

        public CallStackSample(long timestampInMilliSecs, bm[] stackTrace, SnapshotExitCall exitCall) : this(timestampInMilliSecs, stackTrace, exitCall, -9223372036854775808)
        {
        }

        public CallStackSample(long timestampInMilliSecs, bm[] stackTrace, SnapshotExitCall exitCall, long serviceEndPointId)
        {
            this.timestampInMilliSecs = timestampInMilliSecs;
            this.m_stackTrace = ((stackTrace) as bm[]);
            this.m_exitCall = ((exitCall) as SnapshotExitCall);
            this.m_reverseStackTrace = new ReverseArray<bm>(stackTrace);
            this.m_serviceEndPointId = serviceEndPointId;
        }

        public virtual long getTimestampInMilliSecs()
        {
            return this.timestampInMilliSecs;
        }

        public virtual SnapshotExitCall getExitCall()
        {
            return this.m_exitCall;
        }

        public virtual void setExitCall(SnapshotExitCall exitCall)
        {
            this.m_exitCall = ((exitCall) as SnapshotExitCall);
        }

        public virtual ReverseArray<bm> getReverseStackTrace()
        {
            return this.m_reverseStackTrace;
        }

        /// <summary>
        /// Adds updateCount to the counter stored under the key joining class name, the string from
        /// AzureQueueEntryInstrumentor.o and method name. A missing key counts as 0, so updating by
        /// 3 and then by 2 stores 5.
        /// </summary>
        public virtual void updateLoopTracker(string className, string methodName, int updateCount)
        {
            int? currentLoop = default(int?);
            string loopSignature = className + AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(0, 1185808167, 9, typeof(com.alvirel.ee.agent.commonservices.metricgeneration.AMetricSubscriber)) + methodName;
            if (this.m_loopTrackers == null)
            {
                // The map is created here on first use; the nv instance is stored through its ns
                // type.
                this.m_loopTrackers = ((new nv<string, int?>()) as ns<string, int?>);
            }
            currentLoop = this.m_loopTrackers.e(((loopSignature) as string));
            this.m_loopTrackers.t(((loopSignature) as string), (((!currentLoop.HasValue) ? 0 : currentLoop.Value)) + updateCount);
        }

        /// <summary>
        /// Returns the stored count for the key, or 0 when no map exists or the lookup yields no
        /// value. The key is built with its own o(...) call and read through the ko view of the
        /// map.
        /// </summary>
        public virtual int closeLoopTracker(string className, string methodName)
        {
            if (this.m_loopTrackers == null)
            {
                return 0;
            }
            string loopSignature = className + AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(2, 1185808165, 9, typeof(AlviRel.Coordinator.MachineSnapshot.tr)) + methodName;
            int? currentLoop = ((AlviRel.Utils.Collections.ko<string, int?>)this.m_loopTrackers).o(loopSignature);
            return (!currentLoop.HasValue) ? 0 : currentLoop.Value;
        }

        /// <summary>
        /// Returns false before any update has created the map; otherwise asks the ko view whether
        /// the key exists.
        /// </summary>
        public virtual bool hasLoopTracker(string className, string methodName)
        {
            if (this.m_loopTrackers == null)
            {
                return false;
            }
            string loopSignature = string.Concat(className, AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(5, 1185808162, 10, typeof(Ionic.Zlib.FlushType)), methodName);
            return ((AlviRel.Utils.Collections.ko<string, int?>)this.m_loopTrackers).d(loopSignature);
        }

        public virtual long getWaitTimestamp()
        {
            return this.waitTimestamp;
        }

        public virtual long getBlockTimestamp()
        {
            return this.blockTimestamp;
        }

        public virtual long getCpuTimestamp()
        {
            return this.m_cpuTimestamp;
        }

        public virtual void setBlockWaitAndCpuTimestamps(long blockTimestamp, long waitTimestamp, long cpuTimestamp)
        {
            this.blockTimestamp = blockTimestamp;
            this.waitTimestamp = waitTimestamp;
            this.m_cpuTimestamp = cpuTimestamp;
        }

        /// <summary>
        /// Frames must match first. Then both samples must agree on isBlocked. When blocked, lock
        /// names are compared with ox.e; when not blocked, lock owner names are compared with ox.o.
        /// </summary>
        public virtual bool hasSameStackTraceAndState(CallStackSample that)
        {
            if (this.hasSameStackTraceAs(that))
            {
                bool thatBlocked = default(bool);
                bool selfBlocked = this.isBlocked();
                // The assignment keeps that.isBlocked() so the blocked branch below can reuse it
                // without a second call.
                if ((thatBlocked = that.isBlocked()) != selfBlocked)
                {
                    return false;
                }
                if (thatBlocked)
                {
                    if (!com.alvirel.ee.util.stringop.ox.e(this.getLockName(), that.getLockName()))
                    {
                        return false;
                    }
                    return true;
                }
                return com.alvirel.ee.util.stringop.ox.o(this.getLockOwnerName(), that.getLockOwnerName());
            }
            return false;
        }

        /// <summary>
        /// Compares the raw frame arrays with vx.we, not the reverse views.
        /// </summary>
        public virtual bool hasSameStackTraceAs(CallStackSample that)
        {
            return com.alvirel.ee.util.collections.vx.we(this.m_stackTrace, that.m_stackTrace);
        }

        /// <summary>
        /// In this class the lock name, lock owner name and blocked state are fixed at null, null
        /// and false. With these values two samples with equal frames fall through to the
        /// lock-owner comparison.
        /// </summary>
        public virtual string getLockName()
        {
            return null;
        }

        public virtual string getLockOwnerName()
        {
            return null;
        }

        public virtual bool isBlocked()
        {
            return false;
        }

        /// <summary>
        /// Writes one header line with the block and wait timestamps. It then writes one line per
        /// frame holding the forward index, the index counted from the far end, and three values
        /// read from the frame.
        /// </summary>
        public virtual void trace(bh traceWriter)
        {
            traceWriter.gk(string.Concat(new object[]
            {
                com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 4, 4, 1277669466),
                this.blockTimestamp,
                com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(15L, 4, 543355125),
                this.waitTimestamp,
                AlviRel.Coordinator.CoordinatorService.uf.d(3, 1880734198, null)
            }));
            for (int i = 0; i < this.m_stackTrace.Length; i++)
            {
                bm sample = this.m_stackTrace[i];
                traceWriter.gk(string.Concat(new object[]
                {
                    com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(1, 847562743, typeof(com.alvirel.ee.agent.debug.AgentDebugLogger), 'ë'),
                    i,
                    com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289256436, 'a', 7),
                    this.m_stackTrace.Length - i - 1,
                    AlviRel.Coordinator.CoordinatorService.uf.d(5, 1880734192, null),
                    sample.mc(),
                    AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(0, 1185808167, 5, typeof(com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.ITransientBTDiscoveryOperationsHandler)),
                    sample.mv(),
                    AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(2, 1185808165, 12, typeof(com.alvirel.ee.controller.api.dto.transientoperations.TransientBTSnapshot)),
                    sample.mf()
                }));
            }
        }

        public virtual bool isEmptyStackTrace()
        {
            return this.m_stackTrace.Length == 0;
        }

        public virtual long getServiceEndPointId()
        {
            return this.m_serviceEndPointId;
        }

        /// <summary>
        /// True for any id except long.MinValue, which marks "none".
        /// </summary>
        public virtual bool hasServiceEndPointId()
        {
            return !((this.m_serviceEndPointId == -9223372036854775808));
        }
    }

    public class CoalescedCallStackSample : CallStackSample
    {
        /// <summary>
        /// Passes timestamp 0, a null trace and no service end point id to the base constructor.
        /// </summary>
        public CoalescedCallStackSample() : base(0, null, null, -9223372036854775808)
        {
        }
    }

    /// <summary>
    /// Five static strings, each computed once from we.o when the class is first used.
    /// </summary>
    public class RootNodeHelper
    {
        internal static readonly string ROOT_START_CALLER = com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737617492, 7, 2);
        internal static readonly string ROOT_END_CALLER = com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737617499, 8, 11);
        internal static readonly string ROOT_START_TYPE = com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737617463, 3, 9);
        internal static readonly string ROOT_END_TYPE = com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737617445, 3, 8);
        internal static readonly string HAVE_ROOT_TYPE = com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737617459, 7, 5);
    }
}

namespace com.alvirel.ee.agent.appagent.services.snapshot.hspot
{
    public class HotspotData
    {
        /// <summary>
        /// Count reads and writes field f of this nested object.
        /// </summary>
        private com.alvirel.ee.agent.appagent.kernel.config.DynamicServiceInfo.e m_switchStatements2 = new com.alvirel.ee.agent.appagent.kernel.config.DynamicServiceInfo.e();

        public void reset()
        {
        }

        /// <summary>
        /// The getter and setter go straight through to m_switchStatements2.f with no range check.
        /// </summary>
        public int Count
        {
            get
            {
                return this.m_switchStatements2.f;
            }
            set
            {
                this.m_switchStatements2.f = value;
            }
        }

        /// <summary>
        /// g, f and n return false, 0 and false in every case.
        /// </summary>
        internal bool g()
        {
            return false;
        }

        internal int f()
        {
            return 0;
        }

        internal bool n()
        {
            return false;
        }
    }
}
