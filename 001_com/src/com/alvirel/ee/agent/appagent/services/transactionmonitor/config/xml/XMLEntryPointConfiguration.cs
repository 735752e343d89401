/*
 * Entry-point configuration backed by an XML root element. It returns the element it was given,
 * unchanged, and always reports its type as XML.
 */
using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml
{

    
    public class XMLEntryPointConfiguration : IEntryPointConfiguration
    {
        private Element rootElement;

        public XMLEntryPointConfiguration(Element rootElement)
        {
            this.rootElement = rootElement;
        }

        public virtual Element getRootElement()
        {
            return rootElement;
        }

        public virtual EntryPointConfigurationType? getType()
        {
            return EntryPointConfigurationType.XML;
        }
    }
}
