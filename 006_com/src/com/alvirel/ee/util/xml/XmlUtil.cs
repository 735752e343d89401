using System;
using System.Xml;
using com.alvirel.ee.util.logging;
using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.util.xml
{
    internal static class XmlUtil
    {
        /// <summary>
        /// Loads the file; null when its root element is not the one named by rootPath ("/Name").
        /// Unreadable or malformed files throw.
        /// </summary>
        public static Document parseFile(string path, string rootPath, ILogger logger)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            string rootName = rootPath == null ? null : rootPath.TrimStart('/');
            if (!string.IsNullOrEmpty(rootName) && (doc.DocumentElement == null || doc.DocumentElement.Name != rootName))
            {
                logger.debug("File " + path + " has no root element " + rootName);
                return null;
            }
            return new Document(doc);
        }

        /// <summary>
        /// The trimmed text of the first child element with the tag, or null when there is none.
        /// </summary>
        public static string getChildElementText(Element parent, string tagName)
        {
            foreach (XmlNode child in parent.getBaseElement().ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element && child.Name == tagName)
                {
                    return child.InnerText.Trim();
                }
            }
            return null;
        }
    }
}
