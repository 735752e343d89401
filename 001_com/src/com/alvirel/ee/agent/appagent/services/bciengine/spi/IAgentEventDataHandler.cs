using System;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.dtobootimpl;

namespace com.alvirel.ee.agent.appagent.services.bciengine.spi
{
    /// <summary>
	/// Interface to handle the publishing of an Agent Event raised within an Instrumentation Rule.
	/// </summary>
	public interface IAgentEventDataHandler
    {
	    /// <summary>
	    /// Publishes an info event raised inside an instrumentation rule. "ignorable" means the
	    /// event should not count toward error status.
	    /// </summary>
	    void onInfoAgentEvent(string eventSubType, ADMap<string, string> eventDetails, string message, bool ignorable);
	
	    /// <summary>
	    ///  Publishes an Error Event of Type Java Error representing an Error within an Instrumentation Rule.
	    /// </summary>
	    /// <param name="eventTypeBoot"> if <code>null</code> 'JAVA_ERROR' is used. </param>
	    /// <param name="eventSubType"> a snake cased identifier for this event type. If <code>null</code> hash value of eventDetails </param>
	    /// <param name="eventDetails"> Event-specific properties. </param>
	    /// <param name="message"> Descriptive location-specific name of the error. </param>
	    /// <param name="ignorable"> Whether the error should be ignored when setting the table agent status to Error. </param>
	    void onErrorEvent(EventTypeBoot? eventTypeBoot, string eventSubType, ADMap<string, string> eventDetails, string message, bool ignorable);

	    /// <summary>
	    /// Publishes an Error Event of Type Java Error representing an Error within an Instrumentation Rule.
	    /// </summary>
	    void onErrorAgentEvent(string eventSubType, ADMap<string, string> eventDetails, string message);

	    /// <summary>
	    /// Publishes an Agent Warn Event representing an Error within an Instrumentation Rule.
	    /// </summary>
	    /// <param name="eventSubType"> a snake cased identifier for this event type </param>
	    /// <param name="eventDetails"> Event-specific properties </param>
	    /// <param name="message"> Descriptive location-specific name of the warning </param>
	    void onWarnAgentEvent(string eventSubType, ADMap<string, string> eventDetails, string message);
    }
}
