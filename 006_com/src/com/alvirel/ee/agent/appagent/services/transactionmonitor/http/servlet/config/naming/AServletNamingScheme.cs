/*
 * Abstract base for servlet naming schemes that meets INamingScheme only by declaring getName,
 * which subclasses implement from a match-point payload and string properties.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.transactiondefinition.config.xml.http.servlet;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming 
{
	public abstract class AServletNamingScheme : INamingScheme
	{
		public abstract string getName(IMatchPointPayload matchPointPayload, ns<string, string> properties);
	}
}
