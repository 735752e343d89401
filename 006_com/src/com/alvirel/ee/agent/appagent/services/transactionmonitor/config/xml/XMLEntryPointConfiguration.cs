#pragma warning disable 109
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml
{
    using com.alvirel.org.w3c.dom;

    /// <summary>
    /// Class to represent an EntryPoint object created from an XML document.
    /// </summary>
    public class XMLEntryPointConfiguration : IEntryPointConfiguration
    {
        /// <summary>
        /// <p> Root XML element.
        /// </p>
        /// </summary>
        private Element rootElement;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="rootElement"> </param>
        public XMLEntryPointConfiguration(Element rootElement)
        {
            // A null root is stored as-is, and EntryPointConfigParser reads a null root as no
            // entry points configured.
            this.rootElement = rootElement;
        }

        public virtual Element getRootElement()
        {
            return rootElement;
        }

        public virtual EntryPointConfigurationType? getType()
        {
            // Always XML for this class. The nullable type is what the interface signature uses.
            return EntryPointConfigurationType.XML;
        }
    }
}
#pragma warning restore 109
