/*
 * Interface that produces a DOM Document from a given File.
 */
using AlviRel.Utils.Wrappers;
using com.alvirel.org.w3c.dom;

namespace AlviRel.Utils.XML
{
    internal interface IXmlDocumentFromFileProvier
    {
        Document getXmlDocumentFromFile(File file);
    }
}
