/*
 * Reads XML into wrapped Document and Element objects and pulls values out of them. Strings first
 * pass through editAmpersandsInXML, which turns each bare '&' into "&amp;", and are then parsed
 * into an XmlDocument with no resolver; parser errors become SAXException. Lookups examine only
 * direct child elements matched by exact Name and return the first match, all matches, trimmed
 * texts, attribute maps or parsed numbers. The numeric readers return INVALID_INT_VALUE_READ
 * instead of throwing when the text is not a number or is out of range.
 */
using com.alvirel.ee.util.csspecific.collections;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using AlviRel.Log;
using AlviRel.Utils.XML;
using Document = com.alvirel.org.w3c.dom.Document;
using Element = com.alvirel.org.w3c.dom.Element;
using SAXException = com.alvirel.org.xml.sax.SAXException;

using File = AlviRel.Utils.Wrappers.File;
using InputStream = AlviRel.Utils.Wrappers.InputStream;

namespace com.alvirel.ee.util.xml
{
    internal static class XMLParseUtility
    {
        /// <summary>
        /// Sentinel returned by safeParseIntValue and safeParseLongValue, so a stored -1 cannot be
        /// told apart from an unreadable value.
        /// </summary>
        public const int INVALID_INT_VALUE_READ = -1;

        /// <summary>
        /// Matches a single '&amp;'; editAmpersandsInXML steps through the matches with a moving
        /// start index.
        /// </summary>
        private static readonly Regex Pattern = new Regex("[&]", RegexOptions.Compiled);

        /// <summary>
        /// An '&amp;' whose following text begins with any of these entries is left untouched; the
        /// check is a plain prefix match.
        /// </summary>
        private static readonly string[] ValidEntityRefs = { "&quot;", "&amp;", "&apos;", "&gt;", "&lt;", "&cent;", "&pound;", "&copy;", "&not;" };

        private const string AmpEntityRef = "&amp;";

        public static Document getXmlDocumentFromFile(File file)
        {
            return XMLParseUtilityHelper.getXmlDocumentFromFile(file);
        }

        public static Document getXmlDocumentFromInputStream(InputStream inputStream)
        {
            // Uses the file the wrapper carries, so the document is read through that file rather
            // than from stream content.
            return getXmlDocumentFromFile(inputStream.file);
        }

        /// <exception cref="SAXException"></exception>
        public static Document getXmlDocumentFromString(string xml)
        {
            // A null XmlResolver keeps LoadXml from fetching external DTDs or entities.
            XmlDocument document = new XmlDocument() { XmlResolver = null };
            try
            {
                //Parsing Escape Character Part Adding
                string refinedXML = editAmpersandsInXML(xml);
                document.LoadXml(refinedXML);
            }
            catch (XmlException e)
            {
                // Only XmlException is converted; any other exception passes through unchanged.
                throw new SAXException(e);
            }
            return new Document(document);
        }

        /// <param name="fileContext"> contextual information about the file we are attempting to create a document from. This is just used to for additional
        /// log information. </param>
        public static Document getXMLDocument(string xmlFile, string fileContext, ILogger logger)
        {
            // Any exception is logged together with fileContext and then wrapped in
            // XMLParseException, so callers see a single exception type.
            try
            {
                return getXmlDocumentFromFile(new File(xmlFile));
            }
            catch (Exception t)
            {
                logger.Error(t, $"Could not get xml document: fileContext = {fileContext}");
                throw new XMLParseException(t);
            }
        }

        public static Document getXMLDocument(InputStream inputStream, string fileContext, ILogger logger)
        {
            try
            {
                return getXmlDocumentFromInputStream(inputStream);
            }
            catch (Exception t)
            {
                logger.Error(t, $"Could not get xml document: fileContext = {fileContext}");
                throw new XMLParseException(t);
            }
        }

        /// <summary>
        /// Return a long from the XML file.
        /// </summary>
        public static long safeParseLongValue(Element element, string tagName)
        {
            try
            {
                // The text is trimmed first; a missing tag gives null, which Convert.ToInt64 turns
                // into 0 rather than the sentinel.
                return Convert.ToInt64(getTextForTagForElement(element, tagName));
            }
            catch (FormatException)
            {
                return INVALID_INT_VALUE_READ;
            }
            catch (OverflowException)
            {
                return INVALID_INT_VALUE_READ;
            }
        }

        public static string getTextForTagForElement(Element containerNode, string tagName)
        {
            Element firstElementUnder = getFirstDirectChildUnderWithName(containerNode, tagName);
            if (null == firstElementUnder)
            {
                return null;
            }
            return firstElementUnder.getTextContent().Trim();
        }

        /// <summary>
        /// Scans only the immediate children in document order and wraps the first XmlElement whose
        /// Name, prefix included, equals tagName; text, comments and deeper descendants are
        /// ignored. A null node or no match gives null.
        /// </summary>
        public static Element getFirstDirectChildUnderWithName(Element node, string tagName)
        {
            if (node == null)
            {
                return null;
            }
            XmlNodeList siblings = node.getChildNodes();

            for (int index = 0; index < siblings.Count; index++)
            {
                XmlNode currentSibling = siblings[index];
                if (currentSibling is XmlElement && currentSibling.Name.Equals(tagName))
                {
                    return new Element((XmlElement)currentSibling);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the list of direct siblings under the given node
        /// </summary>
        /// <param name="node">
        ///        [in] - Node under whose children the element is to be searched. </param>
        /// <param name="tagName">
        ///        [in] - Tag Name to be matched. </param>
        /// <returns> the list of direct siblings under the given node </returns>
        public static List<Element> getListOfDirectSiblingsUnderWithName(Element node, string tagName)
        {
            // Always returns a list, empty for a null node or no match, that holds every direct
            // child element named tagName in document order.
            List<Element> siblingList = new List<Element>();

            if (node == null)
            {
                return siblingList;
            }
            XmlNodeList siblings = node.getChildNodes();

            for (int index = 0; index < siblings.Count; index++)
            {
                XmlNode currentSibling = siblings[index];
                if (currentSibling is XmlElement && currentSibling.Name.Equals(tagName))
                {
                    siblingList.Add(new Element((XmlElement)currentSibling));
                }
            }

            return siblingList;
        }

        /// <summary>
        /// Each matching child adds its "name" and "value" attributes as one entry, e.g. &lt;prop
        /// name="a" value="1"/&gt; gives a -&gt; 1.
        /// </summary>
        public static ADMap<string, string> getPropertiesForElementAsMap(Element elem, string tagName)
        {
            ADMap<string, string> propMap = new ADHashMap<string, string>();
            foreach (Element prop in getListOfDirectSiblingsUnderWithName(elem, tagName))
            {
                string propName = prop.getAttribute("name");
                string propValue = prop.getAttribute("value");
                propMap.put(propName, propValue);
            }
            return propMap;
        }

        /// <summary>
        /// Copies every attribute under its qualified name, trimming only the value.
        /// </summary>
        public static ADMap<string, string> getAttributeMapForElement(Element element)
        {
            ADMap<string, string> attributeMap = new ADHashMap<string, string>();
            XmlNamedNodeMap attributeMappings = element.getAttributes();

            for (int mapIndex = 0; mapIndex < attributeMappings.Count; mapIndex++)
            {
                XmlNode attribute = attributeMappings.Item(mapIndex);
                attributeMap.put(attribute.Name, attribute.Value.Trim());
            }
            return attributeMap;
        }

        /// <summary>
        /// Return an integer from the XML file.
        /// </summary>
        public static int safeParseIntValue(Element element, string tagName)
        {
            try
            {
                // Follows the same rules as safeParseLongValue: " 42 " gives 42, "4.2" or
                // "3000000000" gives -1, and a missing tag gives 0.
                return Convert.ToInt32(getTextForTagForElement(element, tagName));
            }
            catch (FormatException)
            {
                return INVALID_INT_VALUE_READ;
            }
            catch (OverflowException)
            {
                return INVALID_INT_VALUE_READ;
            }
        }

        public static string[] getListofTextTagValuesForElement(Element containerNode, string tagName)
        {
            // The array length equals the number of direct children named tagName, and each entry
            // is that child's trimmed text.
            IList<Element> siblings = getListOfDirectSiblingsUnderWithName(containerNode, tagName);
            string[] values = new string[siblings.Count];

            for (int index = 0; index < siblings.Count; index++)
            {
                Element currentSibling = siblings[index];
                values[index] = currentSibling.getTextContent().Trim();
            }
            return values;
        }

        /// <summary>
        /// Version of editAmpersandsInXML based on regex over hand-rolled parser.
        /// Currently regex just sees an ampersand and ensures it's one of those denoted in the XML spec. If not,
        /// Appends "amp;" to the end of it.
        /// </summary>
        private static string editAmpersandsInXML(string originalString)
        {
            // Escapes each '&' that does not start a listed entity, e.g. "a&b" becomes "a&amp;b"
            // while "&lt;" stays. Numeric references such as "&#38;" are not in the list, so they
            // get escaped too.
            string result = originalString;
            int startIndex = 0;
            // Each pass searches from startIndex, so text before it, including any inserted
            // replacement, is never rescanned.
            for (Match matcher = Pattern.Match(result, startIndex); matcher.Success; matcher = Pattern.Match(result, startIndex))
            {
                int location = matcher.Index;  // relative to this seqence of 1: aligned with match-pattern
                string retainedSubstitution = getXMLAmpersandSubstitutionString(result, location);  // result: aligned with Match-Pattern

                if (null != retainedSubstitution)
                {
                    StringBuilder newResult = new StringBuilder();
                    // Rebuilds the string with the '&' at location replaced by the substitution.
                    newResult.Append(result.Substring(0, location)).Append(retainedSubstitution);
                    // When the '&' is not the last character, the remainder is appended and
                    // scanning resumes; otherwise nothing follows it, so the loop ends.
                    if (location < result.Length - 1)
                    {
                        newResult.Append(result.Substring(location + 1));
                        // Resumes after the inserted "&amp;" so the new ampersand is not matched
                        // again.
                        startIndex = location + retainedSubstitution.Length;
                        result = newResult.ToString();
                        continue;
                    }
                    else
                    {
                        result = newResult.ToString();
                        break;
                    }
                }
                else
                {
                    // A listed entity is kept and the search moves one character past its '&',
                    // e.g. "&lt;" found at 4 resumes the search at 5.
                    startIndex = location + 1;
                }
                // Stops once the start index reaches the end, since no '&' can lie beyond it.
                if (startIndex >= result.Length)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns "&amp;amp;" when the character at matchLocation is an '&amp;' that starts none
        /// of ValidEntityRefs, and null when it starts a listed entity or is not an '&amp;' at all;
        /// a null result tells the caller to keep the character.
        /// </summary>
        private static string getXMLAmpersandSubstitutionString(string xmlString, int matchLocation)
        {
            string result = null;
            if (xmlString[matchLocation] == '&')
            {

                string remainderString = xmlString.Substring(matchLocation);
                bool validEntityRef = false;
                foreach (string expr in ValidEntityRefs)
                {
                    if (remainderString.StartsWith(expr))
                    {
                        validEntityRef = true;
                        break;
                    }
                }
                if (!validEntityRef)
                {
                    result = AmpEntityRef;
                }
            }
            return result;
        }

        public static bool isValidChar(int i)
        {
            // Accepts tab, line feed, carriage return and the ranges 0x20–0xD7FF, 0xE000–0xFFFD
            // and 0x10000–0x10FFFF, which leaves out other control characters, the surrogate block
            // and 0xFFFE/0xFFFF.
            if (i == 0x9 || i == 0xA || i == 0xD || (i >= 0x20 && i <= 0xD7FF) || (i >= 0xE000 && i <= 0xFFFD) || (i >= 0x10000 && i <= 0x10FFFF))
            {
                return true;
            }
            return false;
        }

        //Tries to serialize an object to xml for insert into another xml document
        public static XmlElement SerializeToXmlElement(object o)
        {
            XmlDocument doc = new XmlDocument() { XmlResolver = null };
            // XmlSerializer writes the object straight into a new, empty document through a
            // navigator writer, and the root element it produces is returned; that element belongs
            // to the new document, so another XmlDocument must import it before appending it.
            using (XmlWriter writer = doc.CreateNavigator().AppendChild())
            {
                new XmlSerializer(o.GetType()).Serialize(writer, o);
            }
            return doc.DocumentElement;
        }
    }
}
