/*
 * Holds snapshot collection settings for several modes: on demand, on SLA violation with a
 * warning-or-critical choice and an outliers-only option, on every nth occurrence, every N
 * minutes, and automatically by slow and error volume percentages. Most members are plain get/set
 * pairs. validate checks the duration, count, occurrence and frequency values of the modes whose
 * enable flags are on and throws ArgumentException at the first bad one. getDefaultValue builds a
 * starting configuration that passes validate, and the public constants give the limits the checks
 * and defaults use.
 */
using AlviRel.Utils.Wrappers;
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    public class SnapshotCollectionPolicy : RalbevelSerializable, Serializable
    {
        private const long serialVersionUID = 1L;
        /// <summary>
        /// Upper bound, inclusive, for the snapshot count passed to
        /// validateDurationAndNumberOfSnapshots; the error message there repeats the number as
        /// literal text, so both must change together.
        /// </summary>
        public const int MAX_SNAPSHOTS_TO_COLLECT_PER_MINUTE = 10;
        /// <summary>
        /// Upper bound, inclusive, for the duration in validateDurationAndNumberOfSnapshots, so 10
        /// minutes passes and 11 throws; its message also repeats the number as text.
        /// </summary>
        public const int MAX_SNAPSHOT_COLLECTION_DURATION_IN_MINUTES = 10;
        /// <summary>
        /// getDefaultValue uses this value as the default nthOccurance.
        /// </summary>
        public const int MAX_ATTEMPTS_FOR_OUTLIERS_ON_SLA_VIOLATION = 100;
        /// <summary>
        /// Default for maxAttemptsForOutliersOnSLAViolation, applied by getDefaultValue.
        /// </summary>
        public const int DEFAULT_MAX_ATTEMPTS_FOR_OUTLIERS_ON_SLA_VIOLATION = 20;
        private bool collectingOnDemandSnapshots;
        private int onDemandSnapshotCollectionDurationInMinutes;
        private int onDemandSnapshotCollectionRemainingDurationInMinutes;
        private int numberOfOnDemandSnapshotsToCollect;
        private bool collectSnapshotOnSLAViolationEnabled;
        /// <summary>
        /// One flag selects the SLA trigger level: true means warning, false means critical, as
        /// read back by isOnCriticalThresholdViolation.
        /// </summary>
        private bool onWarningThresholdViolation;
        private bool collectOutliersOnlyOnSLAViolation;
        private int maxAttemptsForOutliersOnSLAViolation;
        private int onSLAViolationSnapshotCollectionDurationInMinutes;
        private int numberOfSnapshotsToCollectOnSLAViolation;
        private bool occuranceSnapshotCollectionEnabled;
        private int nthOccurance;
        private bool collectSnapshotForEveryNMinutesEnabled;
        private int minuteFrequency;
        private bool automaticCollectionEnabled;
        private int automaticSlowVolumePercentageThreshold;
        private int automaticErrorVolumePercentageThreshold;

        public virtual bool isCollectingOnDemandSnapshots()
        {
            return collectingOnDemandSnapshots;
        }

        public virtual void setCollectingOnDemandSnapshots(bool collectingOnDemandSnapshots)
        {
            this.collectingOnDemandSnapshots = collectingOnDemandSnapshots;
        }

        public virtual int getOnDemandSnapshotCollectionDurationInMinutes()
        {
            return onDemandSnapshotCollectionDurationInMinutes;
        }

        public virtual void setOnDemandSnapshotCollectionDurationInMinutes(int onDemandSnapshotCollectionDurationInMinutes)
        {
            this.onDemandSnapshotCollectionDurationInMinutes = onDemandSnapshotCollectionDurationInMinutes;
        }

        public virtual int getNumberOfOnDemandSnapshotsToCollect()
        {
            return numberOfOnDemandSnapshotsToCollect;
        }

        public virtual void setNumberOfOnDemandSnapshotsToCollect(int numberOfOnDemandSnapshotsToCollect)
        {
            this.numberOfOnDemandSnapshotsToCollect = numberOfOnDemandSnapshotsToCollect;
        }

        public virtual int getOnSLAViolationSnapshotCollectionDurationInMinutes()
        {
            return onSLAViolationSnapshotCollectionDurationInMinutes;
        }

        public virtual void setOnSLAViolationSnapshotCollectionDurationInMinutes(int onSLAViolationSnapshotCollectionDurationInMinutes)
        {
            this.onSLAViolationSnapshotCollectionDurationInMinutes = onSLAViolationSnapshotCollectionDurationInMinutes;
        }

        public virtual int getNumberOfSnapshotsToCollectOnSLAViolation()
        {
            return numberOfSnapshotsToCollectOnSLAViolation;
        }

        public virtual void setNumberOfSnapshotsToCollectOnSLAViolation(int numberOfSnapshotsToCollectOnSLAViolation)
        {
            this.numberOfSnapshotsToCollectOnSLAViolation = numberOfSnapshotsToCollectOnSLAViolation;
        }

        public virtual bool isCollectSnapshotOnSLAViolationEnabled()
        {
            return collectSnapshotOnSLAViolationEnabled;
        }

        public virtual void setCollectSnapshotOnSLAViolationEnabled(bool collectSnapshotOnSLAViolationEnabled)
        {
            this.collectSnapshotOnSLAViolationEnabled = collectSnapshotOnSLAViolationEnabled;
        }

        public virtual bool isOnWarningThresholdViolation()
        {
            return onWarningThresholdViolation;
        }

        /// <summary>
        /// Has no field of its own and is the negation of the warning flag, so exactly one of the
        /// two reads true; for example, after setOnWarningThresholdViolation(false) this returns
        /// true.
        /// </summary>
        public virtual bool isOnCriticalThresholdViolation()
        {
            return !onWarningThresholdViolation;
        }

        public virtual void setOnWarningThresholdViolation(bool onWarningThresholdViolation)
        {
            this.onWarningThresholdViolation = onWarningThresholdViolation;
        }

        public virtual bool isOccuranceSnapshotCollectionEnabled()
        {
            return occuranceSnapshotCollectionEnabled;
        }

        public virtual void setOccuranceSnapshotCollectionEnabled(bool occuranceSnapshotCollectionEnabled)
        {
            this.occuranceSnapshotCollectionEnabled = occuranceSnapshotCollectionEnabled;
        }

        public virtual int getNthOccurance()
        {
            return nthOccurance;
        }

        public virtual void setNthOccurance(int nthOccurance)
        {
            this.nthOccurance = nthOccurance;
        }

        public virtual bool isCollectSnapshotForEveryNMinutesEnabled()
        {
            return collectSnapshotForEveryNMinutesEnabled;
        }

        public virtual void setCollectSnapshotForEveryNMinutesEnabled(bool collectSnapshotForEveryNMinutesEnabled)
        {
            this.collectSnapshotForEveryNMinutesEnabled = collectSnapshotForEveryNMinutesEnabled;
        }

        public virtual int getMinuteFrequency()
        {
            return minuteFrequency;
        }

        public virtual void setMinuteFrequency(int minuteFrequency)
        {
            this.minuteFrequency = minuteFrequency;
        }

        public virtual int getOnDemandSnapshotCollectionRemainingDurationInMinutes()
        {
            return onDemandSnapshotCollectionRemainingDurationInMinutes;
        }

        public virtual void setOnDemandSnapshotCollectionRemainingDurationInMinutes(int onDemandSnapshotCollectionRemainingDurationInMinutes)
        {
            this.onDemandSnapshotCollectionRemainingDurationInMinutes = onDemandSnapshotCollectionRemainingDurationInMinutes;
        }

        /// <summary>
        /// Checks a duration and count pair against inclusive ranges from 1 up to the two maximums,
        /// in this order: duration too low, duration too high, count too high, count too low,
        /// throwing ArgumentException at the first that fails. For example, duration 0 with count
        /// 50 throws the duration message and never reaches the count checks, while duration 5 with
        /// count 5 returns normally. It is public and static, so it can check a pair without an
        /// instance.
        /// </summary>
        public static void validateDurationAndNumberOfSnapshots(int durationInMinutes, int snapshotsToCollectPerMinute)
        {
            if (durationInMinutes < 1)
            {
                throw new ArgumentException("Duration cannot be less than 1");
            }
            else if (durationInMinutes > MAX_SNAPSHOT_COLLECTION_DURATION_IN_MINUTES)
            {
                throw new ArgumentException("Duration cannot be more than 10 minutes");
            }
            else if (snapshotsToCollectPerMinute > MAX_SNAPSHOTS_TO_COLLECT_PER_MINUTE)
            {
                throw new ArgumentException("Number of snapshots to collect cannot be more than 10 per minute");
            }
            else if (snapshotsToCollectPerMinute < 1)
            {
                throw new ArgumentException("Number of snapshots to collect cannot be less than 1");
            }
        }

        /// <summary>
        /// Runs the three mode checks in a fixed order, SLA, nth occurrence, then every N minutes,
        /// and stops at the first exception. Each check looks only at a mode whose enable flag is
        /// on, so a disabled mode passes whatever values it holds; on-demand, outlier and automatic
        /// settings are not examined here.
        /// </summary>
        public virtual void validate()
        {
            validateOnSLASnapshotCollection();
            validateNthOccuranceSnapshotCollection();
            validateEveryNMinuteSnapshotCollection();
        }

        private void validateOnSLASnapshotCollection()
        {
            if (collectSnapshotOnSLAViolationEnabled)
            {
                // The SLA snapshot count is passed as the count argument, so it must lie between 1
                // and 10, as must the SLA duration.
                validateDurationAndNumberOfSnapshots(onSLAViolationSnapshotCollectionDurationInMinutes, numberOfSnapshotsToCollectOnSLAViolation);
            }
        }

        private void validateEveryNMinuteSnapshotCollection()
        {
            if (collectSnapshotForEveryNMinutesEnabled)
            {
                // Only a lower bound applies, so any frequency of 1 or more passes.
                if (minuteFrequency < 1)
                {
                    throw new ArgumentException("Minute frequency cannot be less than 1");
                }
            }
        }

        private void validateNthOccuranceSnapshotCollection()
        {
            if (occuranceSnapshotCollectionEnabled)
            {
                // Only a lower bound applies, so any occurrence number of 1 or more passes.
                if (nthOccurance < 1)
                {
                    throw new ArgumentException("Occurance number cannot be less than 1");
                }
            }
        }

        public virtual bool isCollectOutliersOnlyOnSLAViolation()
        {
            return collectOutliersOnlyOnSLAViolation;
        }

        public virtual void setCollectOutliersOnlyOnSLAViolation(bool collectOutliersOnlyOnSLAViolation)
        {
            this.collectOutliersOnlyOnSLAViolation = collectOutliersOnlyOnSLAViolation;
        }

        public virtual int getMaxAttemptsForOutliersOnSLAViolation()
        {
            return maxAttemptsForOutliersOnSLAViolation;
        }

        public virtual void setMaxAttemptsForOutliersOnSLAViolation(int maxAttemptsForOutliersOnSLAViolation)
        {
            this.maxAttemptsForOutliersOnSLAViolation = maxAttemptsForOutliersOnSLAViolation;
        }

        /// <summary>
        /// Builds the default configuration. Traced through validate: SLA collection is on with
        /// duration 5 and count 5, both inside 1 to 10, and every-N-minutes collection is on with
        /// frequency 10, which is at least 1. Occurrence collection is off, so its value is not
        /// checked, and the defaults pass validate. On-demand fields keep their defaults of 0 and
        /// false.
        /// </summary>
        public static SnapshotCollectionPolicy getDefaultValue()
        {
            SnapshotCollectionPolicy defaultConfig = new SnapshotCollectionPolicy();
            defaultConfig.setCollectSnapshotOnSLAViolationEnabled(true);
            defaultConfig.setNumberOfSnapshotsToCollectOnSLAViolation(5);
            defaultConfig.setOnSLAViolationSnapshotCollectionDurationInMinutes(5);
            // The trigger is the warning level, so isOnCriticalThresholdViolation reads false for
            // the default.
            defaultConfig.setOnWarningThresholdViolation(true);
            defaultConfig.setCollectOutliersOnlyOnSLAViolation(true);
            defaultConfig.setMaxAttemptsForOutliersOnSLAViolation(DEFAULT_MAX_ATTEMPTS_FOR_OUTLIERS_ON_SLA_VIOLATION);
            defaultConfig.setCollectSnapshotForEveryNMinutesEnabled(true);
            defaultConfig.setMinuteFrequency(10);
            defaultConfig.setOccuranceSnapshotCollectionEnabled(false);
            // Occurrence collection is switched off on the line above, so validate does not check
            // this value while the flag stays false.
            defaultConfig.setNthOccurance(MAX_ATTEMPTS_FOR_OUTLIERS_ON_SLA_VIOLATION);
            defaultConfig.setAutomaticCollectionEnabled(true);
            // Both automatic volume thresholds default to 10; no range check applies to them in
            // this class.
            defaultConfig.setAutomaticErrorVolumePercentageThreshold(10);
            defaultConfig.setAutomaticSlowVolumePercentageThreshold(10);
            return defaultConfig;
        }

        public virtual int getAutomaticSlowVolumePercentageThreshold()
        {
            return automaticSlowVolumePercentageThreshold;
        }

        public virtual void setAutomaticSlowVolumePercentageThreshold(int automaticSlowVolumePercentageThreshold)
        {
            this.automaticSlowVolumePercentageThreshold = automaticSlowVolumePercentageThreshold;
        }

        public virtual int getAutomaticErrorVolumePercentageThreshold()
        {
            return automaticErrorVolumePercentageThreshold;
        }

        public virtual void setAutomaticErrorVolumePercentageThreshold(int automaticErrorVolumePercentageThreshold)
        {
            this.automaticErrorVolumePercentageThreshold = automaticErrorVolumePercentageThreshold;
        }

        public virtual bool isAutomaticCollectionEnabled()
        {
            return automaticCollectionEnabled;
        }

        public virtual void setAutomaticCollectionEnabled(bool automaticCollectionEnabled)
        {
            this.automaticCollectionEnabled = automaticCollectionEnabled;
        }

        /// <summary>
        /// Covers the on-demand, SLA, occurrence and minute-frequency fields, one per line; the
        /// outlier and automatic-collection settings do not appear in the text.
        /// </summary>
        public override string ToString()
        {
            return "\nSnapshotCollectionPolicy[\ncollectingOnDemandSnapshots=" + collectingOnDemandSnapshots + ", \nonDemandSnapshotCollectionDurationInMinutes=" + onDemandSnapshotCollectionDurationInMinutes + ", \nonDemandSnapshotCollectionRemainingDurationInMinutes=" + onDemandSnapshotCollectionRemainingDurationInMinutes + ", \nnumberOfOnDemandSnapshotsToCollect=" + numberOfOnDemandSnapshotsToCollect + ", \ncollectSnapshotOnSLAViolationEnabled=" + collectSnapshotOnSLAViolationEnabled + ", \nonWarningThresholdViolation=" + onWarningThresholdViolation + ", \nonSLAViolationSnapshotCollectionDurationInMinutes=" + onSLAViolationSnapshotCollectionDurationInMinutes + ", \nnumberOfSnapshotsToCollectOnSLAViolation=" + numberOfSnapshotsToCollectOnSLAViolation + ", \noccuranceSnapshotCollectionEnabled=" + occuranceSnapshotCollectionEnabled + ", \nnthOccurance=" + nthOccurance + ", \ncollectSnapshotForEveryNMinutesEnabled=" + collectSnapshotForEveryNMinutesEnabled + ", \nminuteFrequency=" + minuteFrequency + "\n]";
        }
    }
}
