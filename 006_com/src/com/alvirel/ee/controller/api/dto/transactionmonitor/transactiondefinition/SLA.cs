/*
 * Pairs two Threshold objects, one for average response time and one for errors per minute, and
 * reports through isSpecified whether any critical or warning level on either is enabled.
 */
using AlviRel.Utils.Wrappers;
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    public class SLA : RalbevelSerializable, Serializable
    {
        private const long serialVersionUID = 1L;
        private Threshold averageResponseTimeThreshold;
        private Threshold errorsPerMinuteThreshold;

        public SLA(Threshold averageResponseTimeThreshold, Threshold errorsPerMinuteThreshold)
        {
            this.averageResponseTimeThreshold = averageResponseTimeThreshold;
            this.errorsPerMinuteThreshold = errorsPerMinuteThreshold;
        }

        /// <summary>
        /// Leaves both thresholds null; both must be set before isSpecified is called, since it
        /// reads flags from each.
        /// </summary>
        public SLA()
        {
        }

        public virtual Threshold getAverageResponseTimeThreshold()
        {
            return averageResponseTimeThreshold;
        }

        public virtual void setAverageResponseTimeThreshold(Threshold averageResponseTimeThreshold)
        {
            this.averageResponseTimeThreshold = averageResponseTimeThreshold;
        }

        public virtual Threshold getErrorsPerMinuteThreshold()
        {
            return errorsPerMinuteThreshold;
        }

        public virtual void setErrorsPerMinuteThreshold(Threshold errorsPerMinuteThreshold)
        {
            this.errorsPerMinuteThreshold = errorsPerMinuteThreshold;
        }

        /// <summary>
        /// True when at least one of the four flags is on; evaluation stops at the first true flag,
        /// so an enabled critical response-time threshold returns true without reading the errors
        /// threshold.
        /// </summary>
        public virtual bool isSpecified()
        {
            return averageResponseTimeThreshold.isCriticalThresholdEnabled() || averageResponseTimeThreshold.isWarningThresholdEnabled() || errorsPerMinuteThreshold.isCriticalThresholdEnabled() || errorsPerMinuteThreshold.isWarningThresholdEnabled();
        }

        public override string ToString()
        {
            // Each threshold is printed through its own string conversion, one per line.
            return "\nSLA[\naverageResponseTimeThreshold=" + averageResponseTimeThreshold + ", \nerrorsPerMinuteThreshold=" + errorsPerMinuteThreshold + "\n]";
        }
    }
}
