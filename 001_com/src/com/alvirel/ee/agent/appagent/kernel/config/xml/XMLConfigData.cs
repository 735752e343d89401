/*
 * Wraps a DOM root element as service configuration data that reports the XML type and returns the
 * element as a plain object.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.agent.appagent.kernel.config.xml;

public class XMLConfigData : IServiceConfigData
{
    private Element rootElement;

    public virtual Nullable<ServiceConfigDataTypes> getConfigType()
    {
        return ServiceConfigDataTypes.XML;
    }

    public virtual void setConfigElement(Element rootElement)
    {
        this.rootElement = rootElement;
    }

    /// <summary>
    /// Returns null until setConfigElement has been called.
    /// </summary>
    public virtual object getConfigElement()
    {
        return rootElement;
    }
}
