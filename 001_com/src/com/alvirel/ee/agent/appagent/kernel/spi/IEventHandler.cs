using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.dtobootimpl;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    /// <summary>
    /// Publishes agent events. Overloads without a subType leave that value to the implementation.
    /// </summary>
    public interface IEventHandler
    {
        /// <summary>
        /// Exposes the underlying event generation service, for callers that need more than the
        /// publish helpers below.
        /// </summary>
        IEventGenerationService getEventService();

        ///<summary>
        ///Publish an event representing a Java error.
        ///
        ///This API will be called by java agent components other than App Agent to publish a Java Error event.
        ///</summary>
        ///<param name="summaryMessage">Descriptive location-specific name of the error</param>
        ///<param name="details">Event-specific properties</param>
        ///<param name="critical">Whether the error is critical or not</param>
        void publishErrorEvent(string summaryMessage, ADMap<string, string> details, bool critical);

        /// <summary>
        ///   Publish an event, with a sub type, representing a Java error.
        ///
        ///   This API will be called by java agent components other than App Agent to publish a Java Error event.
        /// </summary>
        ///<param name="summaryMessage">  Descriptive location-specific name of the error </param>
        /// <param name="details">  Event-specific properties </param>
        /// <param name="subType">  a snake cased identifier for this event type </param>
        /// <param name="critical">  Whether the error is critical or not </param>
        void publishErrorEvent(string summaryMessage, ADMap<string, string> details, string subType, bool critical);

        ///<summary>
        ///Publish an event representing a Java information.
        ///
        ///This API will be called by java agent components other than App Agent to publish a Java
        ///Information event.
        ///</summary>
        ///<param name="summaryMessage">Descriptive location-specific name of the event</param>
        ///<param name="details">Event-specific properties</param>
        void publishInfoEvent(string summaryMessage, ADMap<string, string> details);

        /// <summary>
        /// Publish an event, with a sub type, representing an information.
        /// 
        /// This API will be called by java agent components other than App Agent to publish a Java
        /// Information event.
        /// </summary>
        /// <param name="summaryMessage"> Descriptive location-specific name of the event </param>
        /// <param name="details"> Event-specific properties </param>
        /// <param name="subType"> a snake cased identifier for this event type </param>
        void publishInfoEvent(string summaryMessage, ADMap<string, string> details, string subType);

        /// <summary>
        ///   Publish an event
        /// 
        ///   This API will be called by java agent components other than App Agent to publish any event
        /// </summary>
        ///<param name="eventSummary">  Descriptive location-specific name of the event </param>
        ///<param name="severity">  The severity of the event (Must be one of the defined string) </param>
        ///<param name="eventType">  One of the possible event type that is predefined in the NotificationEventBoot.EventTypeBoot
        ///           enum. </param>
        ///<param name="details">  Event-specific properties </param>
        void publishEvent(string eventSummary, NotificationSeverityBoot? severity, EventTypeBoot? eventType, ADMap<string, string> details);

        /// <summary>
        ///   Publish an event with a sub type
        /// 
        ///   This API will be called by java agent components other than App Agent to publish any event
        /// </summary>
        /// <param name="eventSummary">  Descriptive location-specific name of the event </param>
        /// <param name="severity">  The severity of the event (Must be one of the defined string) </param>
        /// <param name="eventType">  One of the possible event type that is predefined in the NotificationEventBoot.EventTypeBoot
        ///            enum. </param>
        /// <param name="details">  Event-specific properties </param>
        /// <param name="subType">  a snake cased identifier for this event type </param>
        void publishEvent(string eventSummary, NotificationSeverityBoot? severity, EventTypeBoot? eventType, ADMap<string, string> details, string subType);
    }
}
