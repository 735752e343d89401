/*
 * Holds one decoder per event type, each created once when the class's static field is
 * initialized, and hands them out through getters. Every call returns the same instance, so all
 * callers share each decoder.
 */
using System;

namespace com.alvirel.ee.events.translate
{
    /// <summary>
    /// Event Decoder Factory
    /// </summary>
    class EventDecoderFactory
    {
        //singleton pattern
        static EventDecoderFactory encoderFactory = new EventDecoderFactory();
        /// <summary>
        /// Assigned only in the private constructor, so each getter always returns the object
        /// created at class initialization.
        /// </summary>
        private IEventDataDecoder btResponseTimeViolationEventDecoder;
        private IEventDataDecoder alertEventDecoder;
        private IEventDataDecoder activityTraceEventDecoder;
        private IEventDataDecoder objectContentSummaryDecoder;
        private IEventDataDecoder btOverflowDataDecoder;
        /// <summary>
        /// Any exception while creating the decoders is wrapped in ArgumentException. Because this
        /// runs from the static initializer, callers see it as a TypeInitializationException on
        /// first use of the class.
        /// </summary>
        private EventDecoderFactory()
        {
            try
            {
                this.btResponseTimeViolationEventDecoder = new BTEventDataEncoderDecoder();
                this.alertEventDecoder = new AlertEventEncoderDecoder();
                this.activityTraceEventDecoder = new ActivityTraceEventEncoderDecoder();
                this.objectContentSummaryDecoder = new ObjectContentSummaryEventEncoderDecoder();
                this.btOverflowDataDecoder = new BTOverflowEventDataEncoderDecoder();
            }
            catch (Exception t)
            {
                throw new System.ArgumentException("Error in instantiating data encoders",t);
            }
        }

        /// <summary>
        /// Returns the instance created by the static field initializer; nothing is created lazily
        /// here.
        /// </summary>
        public static EventDecoderFactory getDecoderFactory()
        {
            return encoderFactory;
        }

        public virtual IEventDataDecoder getBTResponseTimeViolationEventDecoder()
        {
            return this.btResponseTimeViolationEventDecoder;
        }

        public virtual IEventDataDecoder getAlertEventDecoder()
        {
            return this.alertEventDecoder;
        }

      

        public virtual IEventDataDecoder getActivityTraceEventDecoder()
        {
            return this.activityTraceEventDecoder;
        }

        public virtual IEventDataDecoder getObjectContentSummaryDecoder()
        {
            return this.objectContentSummaryDecoder;
        }

        public virtual IEventDataDecoder getBtOverflowDataDecoder()
        {
            return this.btOverflowDataDecoder;
        }

    }
}
