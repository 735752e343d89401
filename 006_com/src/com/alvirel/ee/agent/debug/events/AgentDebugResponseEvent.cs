/*
 * A debug response event that keeps extra values in attributes.aza: addAttribute passes each key
 * and value to its t method, and getAttribute returns its e(key) result when d(key) is true,
 * otherwise the given default.
 */
namespace com.alvirel.ee.agent.debug.events
{
	public class AgentDebugResponseEvent : AgentDebugEventBase
	{
		private const long serialVersionUID = -37914423306836876L;

		private com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet.CookieMatchData.c attributes;

		public virtual void addAttribute(string key, object value)
		{
			attributes.aza.t(key, value);
		}

		public virtual object getAttribute(string key, object defaultValue)
		{
			if (attributes.aza.d(key))
			{
				return attributes.aza.e(key);
			}
			return defaultValue;
		}

		public static readonly string ATTR_SELF_RESOLUTION_INFO = com.alvirel.ee.agent.appagent.kernel.spi.AlvirelAgent.PROPERTY_PREFIX + "resolution";
	}

}
