using com.alvirel.ee.agent.debug.events;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.debug.events
{
	/// <summary>
	/// This <code>AgentEvent</code> is to be extended
	/// The event type is the table name currently and the event object is the json version of the table object structure of that agent event
	/// The payload object and payload type were not allowing us to get the proper results via a getter or is instanceof comparisons so we wrote our own
	/// AgentDebugEvent to help get the debug experience we desired.
	/// </summary>
	public interface AgentDebugEvent : Serializable
	{

		string getEventType();

		object getEventObject();

		bool isSync();

		/// <summary>
		/// The value is in milliseconds, as the name says, and is read together with isSync.
		/// </summary>
		long getSyncWaitTimeMillis();

		/// <summary>
		/// setResponse and getResponse hold a reply event of the same interface type.
		/// </summary>
		void setResponse(AgentDebugEvent response);

		AgentDebugEvent getResponse();

		/// <summary>
		/// The setter names and parameter names differ: tier maps to component, node maps to
		/// component node, and each id is passed as a string.
		/// </summary>
		void setAppName(string applicationName);

		void setTierName(string componentName);

		void setNodeName(string componentNodeName);

		void setAppId(string applicationID);

		void setTierId(string componentIDString);

		void setNodeId(string nodeIDString);

		string getAppName();

		string getTierName();

		string getNodeName();

		string getAppId();

		string getTierId();

		string getNodeId();

		int getSerialId();

		long getTimestamp();

		/// <summary>
		/// Attributes are keyed by string and hold arbitrary objects, so readers must cast what
		/// they get.
		/// </summary>
		object getAttribute(string key);

		void setAttribute(string key, object o);

		void setEventObject(object payload);

		/// <summary>
		/// This method provides a means to get at the instance address of the JVM the event is coming from.  It </br>
		/// will return null if called on a downstream agent as the method behavior is only defined for the source </br>
		/// JVM.  This is primarily for CLI correlation of events back to the origin of the request.
		/// </summary>
		/// <returns> null if on an app agent or a string containting the address of the agent instance. </returns>
		string getSourceGuid();

	}

}
