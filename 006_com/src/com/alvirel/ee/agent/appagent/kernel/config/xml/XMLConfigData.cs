/*
 * Wraps a DOM element as service configuration data whose type is always reported as XML.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.transactiondefinition.config;
using com.alvirel.ee.transactiondefinition.config.xml.http.servlet;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{
	public class XMLConfigData : IServiceConfigData
	{
		private Element rootElement;

		public virtual ServiceConfigDataTypes? getConfigType ()
		{
			return ServiceConfigDataTypes.XML;
		}

		public virtual void setConfigElement (Element rootElement)
		{
			this.rootElement = rootElement;
		}

		/// <summary>
		/// Returned as object, so callers must cast it to Element; it is null until
		/// setConfigElement has been called.
		/// </summary>
		public virtual object getConfigElement ()
		{
			return rootElement;
		}
	}
}
