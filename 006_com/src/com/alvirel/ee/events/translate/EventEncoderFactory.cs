/*
 * Holds one encoder per event type, each created once by the static field initializer, and returns
 * that same instance from its getter on every call. It also holds a policy encoder. The encoder
 * objects are separate from those held by the decoder factory, even where the same encoder-decoder
 * class serves both.
 */
using System;

namespace com.alvirel.ee.events.translate
{
    /// <summary>
    /// Event Encoder Factory
    /// </summary>
    class EventEncoderFactory
    {
        //singleton pattern
        private static EventEncoderFactory encoderFactory = new EventEncoderFactory();
        /// <summary>
        /// Assigned only in the private constructor and never replaced, so all callers share these
        /// encoder instances.
        /// </summary>
        private IEventDataEncoder btResponseTimeViolationEventEncoder;
        private IEventDataEncoder alertEventEncoder;
        private IEventDataEncoder activityTraceEventEncoder;
        private IEventDataEncoder objectContentSummaryEncoder;
        private IEventDataEncoder btOverflowDataEncoder;
        private IEventDataEncoder policyEventEncoder;
        /// <summary>
        /// A failure creating any encoder is wrapped in ArgumentException. Since this runs during
        /// static initialization, it reaches callers as a TypeInitializationException the first
        /// time the class is used.
        /// </summary>
        private EventEncoderFactory()
        {
            try
            {

                this.btResponseTimeViolationEventEncoder = new BTEventDataEncoderDecoder();
                this.alertEventEncoder = new AlertEventEncoderDecoder();
                this.activityTraceEventEncoder = new ActivityTraceEventEncoderDecoder();
                this.objectContentSummaryEncoder = new ObjectContentSummaryEventEncoderDecoder();
                this.btOverflowDataEncoder = new BTOverflowEventDataEncoderDecoder();
                this.policyEventEncoder = new PolicyEventsEncoderDecoder();
            }
            catch (System.Exception t)
            {
                throw new System.ArgumentException("Error in instantiating data encoder", t);
            }
        }

        /// <summary>
        /// Returns the eagerly created shared instance.
        /// </summary>
        public static EventEncoderFactory getEncoderFactory()
        {
            return encoderFactory;
        }

        public virtual IEventDataEncoder getBTResponseTimeViolationEventEncoder()
        {
            return this.btResponseTimeViolationEventEncoder;
        }

        public virtual IEventDataEncoder getAlertEventEncoder()
        {
            return this.alertEventEncoder;
        }

        public virtual IEventDataEncoder getActivityTraceEventEncoder()
        {
            return this.activityTraceEventEncoder;
        }

        public virtual IEventDataEncoder getObjectContentSummaryEncoder()
        {
            return this.objectContentSummaryEncoder;
        }

        public virtual IEventDataEncoder getBTOverflowDataEncoder()
        {
            return this.btOverflowDataEncoder;
        }

        public virtual IEventDataEncoder getPolicyEventEncoder()
        {
            return this.policyEventEncoder;
        }
    }
}
