/*
 * Holds one process-wide document provider and forwards file parsing to it.
 * setXMLDocumentFileProvider must run before getXmlDocumentFromFile, and each call replaces the
 * provider for all callers.
 */
using AlviRel.Utils.Wrappers;
using com.alvirel.org.w3c.dom;


namespace AlviRel.Utils.XML
{
    static class XMLParseUtilityHelper
    {
        private static IXmlDocumentFromFileProvier docProvider;
      
        public static Document getXmlDocumentFromFile(File file)
        {
            // With no provider set, this dereferences null and throws NullReferenceException.
            return docProvider.getXmlDocumentFromFile(file);
        }

        public static void setXMLDocumentFileProvider(IXmlDocumentFromFileProvier docProvider)
        {
            XMLParseUtilityHelper.docProvider = docProvider;
        }

    }
}
