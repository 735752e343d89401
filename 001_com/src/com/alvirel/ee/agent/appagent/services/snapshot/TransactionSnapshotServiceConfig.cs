/*
 * Applies values from a PropertyReader to six snapshot and JDBC components that are handed in at
 * construction. The class keeps no settings of its own: configure reads each key and writes the
 * result straight into the matching component, so the change is seen by every other holder of
 * those same objects. configure must run after construction, because it dereferences every stored
 * reference.
 */
using AlviRel.Common;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.snapshot.rsd;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.topk;
using com.alvirel.ee.util.properties;

namespace com.alvirel.ee.agent.appagent.services.snapshot
{
	public class TransactionSnapshotServiceConfig
	{
		private RequestSegmentDataQueue rsdQueue;

		private RequestSegmentDataReporter rsdReporter;

		private TopBackendsProcessor topBackendsProcessor;

		private JDBCConfiguration jdbcConfiguration;

		private SnapshotPolicyHandler snapshotPolicyHandler;

		private SqlCacheHolder sqlCacheHolder;
		private ILogger logger = new LazyLogger("com.alvirel.snapshot.TransactionSnapshotServiceConfig");
		/// <summary>
		/// Only stores the references; nothing is read or changed until configure runs, so a null
		/// argument shows up there rather than here.
		/// </summary>
		public TransactionSnapshotServiceConfig(RequestSegmentDataQueue rsdQueue, RequestSegmentDataReporter rsdReporter, TopBackendsProcessor topBackendsProcessor, JDBCConfiguration jdbcConfiguration, SnapshotPolicyHandler snapshotPolicyHandler, SqlCacheHolder sqlCacheHolder)
		{
			this.rsdQueue = rsdQueue;
			this.rsdReporter = rsdReporter;
			this.topBackendsProcessor = topBackendsProcessor;
			this.jdbcConfiguration = jdbcConfiguration;
			this.snapshotPolicyHandler = snapshotPolicyHandler;
			this.sqlCacheHolder = sqlCacheHolder;
		}

		public virtual void configure(PropertyReader propertyReader)
		{
			// The getter runs before the setter, so the default handed to the reader is the value
			// in force at that moment, not a fixed constant; every line below uses the same
			// read-then-set pattern.
			rsdQueue.setMaxSnapshotReporterQueueSizeInKB(propertyReader.getIntProperty("max-snapshot-reporter-queue-size-kb", rsdQueue.getMaxSnapshotReporterQueueSizeInKB(), logger));
			rsdReporter.setReportingFrequencyInMillis(propertyReader.getIntProperty("reportingFrequencyInMillis", rsdReporter.getReportingFrequencyInMillis(), logger));
			topBackendsProcessor.setMinDurationForExitCallSave(propertyReader.getIntProperty("min-duration-for-exit-call-save-in-ms", topBackendsProcessor.getMinDurationForExitCallSave(), logger));
			topBackendsProcessor.setMinDurationForJDBCCallSample(propertyReader.getIntProperty("min-duration-for-jdbc-call-in-ms", topBackendsProcessor.getMinDurationForJDBCCallSample(), logger));
			jdbcConfiguration.setNormalizePreparedStatements(propertyReader.getBooleanProperty("normalize-prepared-statements", jdbcConfiguration.isNormalizePreparedStatements(), logger));
			// The coalescing flag has no plain setter: it is read into a local and then passed to
			// switchCallStackSamplingPolicy, which runs on every configure call even when the
			// value matches the current one.
			bool coalescedCallStackSampling = propertyReader.getBooleanProperty("coalesced-cg-generation", snapshotPolicyHandler.isCoalescedCallStackSampling(), logger);
			snapshotPolicyHandler.switchCallStackSamplingPolicy(coalescedCallStackSampling);
			sqlCacheHolder.setMaxJDBCCallsPerSnapshot(propertyReader.getIntProperty("max-jdbc-calls-per-snapshot", sqlCacheHolder.getMaxJDBCCallsPerSnapshot(), logger));
		}
	}

}
