/*
 * Forwards XML document loading to a provider held in a static field. setXMLDocumentFileProvider
 * must run first; until then getXmlDocumentFromFile calls through null and throws
 * NullReferenceException.
 */
using AlviRel.Utils.Wrappers;
using com.alvirel.org.w3c.dom;

namespace AlviRel.Utils.XML
{
    internal static class XMLParseUtilityHelper
    {
        private static IXmlDocumentFromFileProvier docProvider = null;

        public static Document getXmlDocumentFromFile(Wrappers.File file)
        {
            // All callers share the one static provider, so a later set call replaces it for every
            // caller.
            return docProvider.getXmlDocumentFromFile(file);
        }

        public static void setXMLDocumentFileProvider(IXmlDocumentFromFileProvier docProvider)
        {
            XMLParseUtilityHelper.docProvider = docProvider;
        }
    }
}
