/*
 * Groups snapshot-service property key names, fixed defaults and mutable tunables in one class of
 * static members. The volatile fields are shared global settings that any thread may reassign.
 * Volatile makes each write visible to later reads on other threads without locking, but it does
 * not make updates to two fields atomic together.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.snapshot.spi
{
    public class TransactionSnapshotServiceConstants
    {
        /// <summary>
        /// Equals 120 seconds.
        /// </summary>
        public const int MIN_SECONDS_DURATION_STARTUP_SNAPSHOTS = 2 * 60;
        public static volatile int maxExitCalls = 2000;
        public static volatile int minDurationForJDBCCallSample = 10;
        public static volatile int minDurationForExitCallSave = 50;
        public static readonly String CURRENT_TRANSACTION_SNAPSHOT = "CurrentTransactionSnapshot";
        public static readonly String FORCE_ON_DEMAND = "force-new";
        public static readonly String SHOW_PACKAGE_IN_CALL_GRAPH = "ShowPackageInCallGraph";
        public static readonly String DONT_SHOW_PACKAGE_IN_CALL_GRAPH = "DontShowPackageInCallGraph";
        public static readonly String SAMPLING_RATE_IN_MSEC = "transaction-snapshot-service-sampling-rate-in-msec";
        public static readonly String HOTSPOT_GRANULARITY_IN_MSEC = "transaction-snapshot-service-hotspot-granularity-in-msec";
        public static readonly String LOOP_REPORTING_METHODS = "loop-reporting-methods";
        public static readonly String SNAPSHOT_DATA_REQUEST = "snapshot-data-request";
        public static readonly String STARTUP_SNAPSHOT_COLLECTOR = "startupsnapshotcollector";
        /// <summary>
        /// Pairs by name with CALL_STACK_SAMPLER_LOCK_TIMEOUT_PROPERTY near the end of the class.
        /// </summary>
        public const int DEFAULT_CALL_STACK_SAMPLER_LOCK_TIMEOUT = 500;
        public static readonly String DURATION_STARTUP_SNAPSHOTS = "transaction-snapshot-duration-startup-snapshots";
        public static readonly String USE_LIGHT_WEIGHT_HOTSPOT_BUFFER_PROPERTY = "use-light-weight-hotspot-buffer";

        public static volatile int maxCustomActivityHandOffs = 200;
        public static volatile int minDurationForCustomActivityHandOffCallSample = 0;
        public static volatile bool shouldOptimizeCustomActivityHandOffCallForSampling = true;
        /// <summary>
        /// Despite its constant-style name, this is a writable volatile field that starts at 10.
        /// </summary>
        public static volatile int MAX_NESTED_ASYNC_CALLS_INSIDE_CUSTOM_EXITS = 10;

        /// <summary>
        /// The startup duration is kept in two independent fields, both 0 here, and nothing in this
        /// class keeps them in step. A setting of 120 seconds would need 120000 written to the
        /// millisecond field separately.
        /// </summary>
        public static volatile int secondsDurationStartupSnapshots = 0;
        public static volatile int milliSecondsDurationStartupSnapshots = 0;
        public static volatile bool useLightWeightHotspotBuffer = true;
        public static readonly String CALL_STACK_SAMPLER_LOCK_TIMEOUT_PROPERTY = "call-stack-sampler-lock-timeout";       
        
    }
}
