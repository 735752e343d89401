/*
 * Holds one request threshold: a nullable evaluation type together with a percentage, a
 * percentage-window length in minutes, a static millisecond value and a standard-deviation value.
 * Each sits behind a plain get/set pair that stores any value without range checks.
 */
using AlviRel.Utils.Wrappers;
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    public class RequestThreshold : RalbevelSerializable, Serializable
    {
        private const long serialVersionUID = 1L;
        /// <summary>
        /// Nullable, so an instance from the parameterless constructor has no evaluation type until
        /// one is set.
        /// </summary>
        private ThresholdEvaluationType? evaluationType;
        private int percentageThreshold;
        private int percentageThresholdEvaluationMinutes;
        private int staticThresholdInMillis;
        /// <summary>
        /// Kept as a float, unlike the other numeric settings, which are ints.
        /// </summary>
        private float standardDeviationThreshold;

        public RequestThreshold()
        {
        }

        /// <summary>
        /// Sets only the evaluation type and the two percentage values; the static millisecond
        /// threshold and the standard-deviation threshold stay 0 until set.
        /// </summary>
        public RequestThreshold(ThresholdEvaluationType? evaluationType, int percentageThreshold, int percentageThresholdEvaluationMinutes)
        {
            this.evaluationType = evaluationType;
            this.percentageThreshold = percentageThreshold;
            this.percentageThresholdEvaluationMinutes = percentageThresholdEvaluationMinutes;
        }

        public virtual int getPercentageThresholdEvaluationMinutes()
        {
            return percentageThresholdEvaluationMinutes;
        }

        public virtual void setPercentageThresholdEvaluationMinutes(int percentageThresholdEvaluationMinutes)
        {
            this.percentageThresholdEvaluationMinutes = percentageThresholdEvaluationMinutes;
        }

        public virtual int getStaticThresholdInMillis()
        {
            return staticThresholdInMillis;
        }

        public virtual void setStaticThresholdInMillis(int staticThresholdInMillis)
        {
            this.staticThresholdInMillis = staticThresholdInMillis;
        }

        public virtual ThresholdEvaluationType? getEvaluationType()
        {
            return evaluationType;
        }

        public virtual void setEvaluationType(ThresholdEvaluationType? evaluationType)
        {
            this.evaluationType = evaluationType;
        }

        public virtual float getStandardDeviationThreshold()
        {
            return standardDeviationThreshold;
        }

        public virtual void setStandardDeviationThreshold(float standardDeviationThreshold)
        {
            this.standardDeviationThreshold = standardDeviationThreshold;
        }

        public virtual int getPercentageThreshold()
        {
            return percentageThreshold;
        }

        public virtual void setPercentageThreshold(int percentageThreshold)
        {
            this.percentageThreshold = percentageThreshold;
        }
    }
}
