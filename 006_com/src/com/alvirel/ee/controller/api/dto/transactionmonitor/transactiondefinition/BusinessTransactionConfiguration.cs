/*
 * Holds a business transaction's snapshot collection policy and request thresholds. Two static
 * factories build a filled instance from the default policy and the default thresholds.
 */
using com.alvirel.ee.util.collections;
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    /// <summary>
    /// Persistent configuration object for Business Transaction.
    /// </summary>
    public class BusinessTransactionConfiguration : APersistentObject
    {

        /// <summary>
        /// The snapshot collection policy.
        /// </summary>
        private SnapshotCollectionPolicy snapshotCollectionPolicy;

        private BTRequestThresholds requestThresholds;

        public virtual SnapshotCollectionPolicy getSnapshotCollectionPolicy()
        {
            return snapshotCollectionPolicy;
        }

        public virtual void setSnapshotCollectionPolicy(SnapshotCollectionPolicy snapshotCollectionPolicy)
        {
            this.snapshotCollectionPolicy = snapshotCollectionPolicy;
        }

        public virtual BTRequestThresholds getRequestThresholds()
        {
            return requestThresholds;
        }

        public virtual void setRequestThresholds(BTRequestThresholds requestThresholds)
        {
            this.requestThresholds = requestThresholds;
        }

        /// <summary>
        /// Returns a BusinessTransactionConfiguration with nested values initialized to defaults.
        /// </summary>
        /// <returns></returns>
        public static BusinessTransactionConfiguration getDefaultValue()
        {
            // Each call creates a new configuration, and the nested values come from their own
            // default factories.
            var configuration = new BusinessTransactionConfiguration();
            configuration.setSnapshotCollectionPolicy(SnapshotCollectionPolicy.getDefaultValue());
            configuration.setRequestThresholds(BTRequestThresholds.getDefaultThresholds());
            return configuration;
        }

        /// <summary>
        /// Same as getDefaultValue except that the stall configuration's absolute time in seconds
        /// is set to 0 on the attached thresholds.
        /// </summary>
        public static BusinessTransactionConfiguration getDefaultBackgroundValue()
        {
            var configuration = new BusinessTransactionConfiguration();
            configuration.setSnapshotCollectionPolicy(SnapshotCollectionPolicy.getDefaultValue());
            configuration.setRequestThresholds(BTRequestThresholds.getDefaultThresholds());
            // This step must follow setRequestThresholds, because it reaches the thresholds
            // through the getter and would find none before.
            configuration.getRequestThresholds().getStallConfig().setAbsoluteTimeInSecs(0);
            return configuration;
        }

    }
}
