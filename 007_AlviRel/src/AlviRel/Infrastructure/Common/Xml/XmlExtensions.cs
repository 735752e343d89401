/*
 * Reads and writes XML configuration files and finds or creates elements in them. Loading and
 * saving use UTF-8, and any I/O or parse failure is rethrown with the file path in the message and
 * the original exception as the inner exception. SelectSingleNode and SelectOptionalSingleNode
 * search a node's whole subtree by element name. GetNodes passes every matching child element to a
 * NodeListIdentifier callback. GetXmlElement returns the element at a slash-separated path, first
 * building any missing trailing elements under the deepest one that exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using AlviRel.Properties;

namespace AlviRel.Infrastructure.Common.Xml
{
    public static class XmlExtensions
    {
        #region Constants

        /// <summary>
        /// Wraps a node name as ".//name", so the search covers the whole subtree and returns the
        /// first match in document order.
        /// </summary>
        private const string SingleNodeSearchString = ".//{0}";
        private const string ClassName = "XmlExtensions";

        #endregion


        #region Public Methods


        /// <summary>
        /// Extension method on the path string. An empty path throws ArgumentException; a missing
        /// file or malformed XML surfaces as InvalidDataException with the original error as its
        /// inner exception.
        /// </summary>
        public static XmlDocument CreateSetupConfigurationXmlDocument(this string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException(string.Format(Resources.Exception_ArgumentNotValid, ClassName, "filePath"), "filePath");
            }

            XmlDocument xmlDocument;
            try
            {
                xmlDocument = new XmlDocument { XmlResolver = null };
                using (StreamReader streamReader = new StreamReader(filePath, Encoding.UTF8))
                using (XmlReader xmlReader = XmlReader.Create(streamReader))
                {
                    xmlDocument.Load(xmlReader);
                }
            }
            catch (Exception e)
            {
                throw new InvalidDataException(string.Format(Resources.SetupConfigurationReader_CreateSetupConfigurationXmlDocumentFailed, filePath, e.Message), e);
            }
            return xmlDocument;
        }

        public static void WriteConfigurationXmlDocumentToFile(XmlDocument xmlDocument, string filePath)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentException(string.Format(Resources.Exception_ArgumentNotValid, ClassName, "xmlDocument"), "xmlDocument");
            }

            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException(string.Format(Resources.Exception_ArgumentNotValid, ClassName, "filePath"), "filePath");
            }


            try
            {
                const Formatting xmlDocumentFormatting = Formatting.Indented;
                // XmlTextWriter creates the file or overwrites an existing one and writes indented
                // UTF-8. Any failure becomes an InvalidOperationException that names the path.
                using (XmlTextWriter xmlWriter = new XmlTextWriter(filePath, Encoding.UTF8))
                {
                    xmlWriter.Formatting = xmlDocumentFormatting;
                    xmlDocument.Save(xmlWriter);
                }
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(string.Format(Resources.SetupConfigurationManager_WriteConfigurationXmlDocumentToFileFailed, filePath, e.Message), e);
            }
        }

        public static XmlElement GetXmlElement(XmlDocument xmlDocument, string nodePath)
        {
            if (string.IsNullOrEmpty(nodePath))
            {
                throw new ArgumentException("Node path cannot be null or empty.");
            }

            // nodePath is an XPath evaluated from the document, such as "config/a/b". An element
            // already there is returned as is; otherwise CreateRequiredXmlElement builds the
            // missing part, and it may return null.
            return (xmlDocument.SelectSingleNode(nodePath) as XmlElement) ?? CreateRequiredXmlElement(xmlDocument, nodePath);
        }

        

        /// <summary>
        /// Runs the same search as SelectSingleNode but returns null instead of throwing when
        /// nothing matches.
        /// </summary>
        public static XmlElement SelectOptionalSingleNode(this XmlNode xmlNode, string nodeName)
        {
            return SelectSingleNode(xmlNode, nodeName, false);
        }



        public static XmlElement SelectSingleNode(this XmlNode xmlNode, string nodeName, bool isRequired = true)
        {
            if (xmlNode == null)
            {
                throw new ArgumentException(Resources.SetupConfigurationReader_SelectSingleNodeXmlNodeNotFound);
            }

            if (string.IsNullOrEmpty(nodeName))
            {
                throw new ArgumentException(Resources.SetupConfigurationReader_SelectSingleNodeNodeNameNotFound);
            }

            // Only the first match in document order is returned. When isRequired is left true, a
            // miss throws InvalidDataException naming the node.
            XmlNode singleNode = xmlNode.SelectSingleNode(string.Format(SingleNodeSearchString, nodeName));
            if (isRequired && singleNode == null)
            {
                throw new InvalidDataException(string.Format(Resources.SetupConfigurationReader_SelectSingleNodeEntryNotFound, nodeName));
            }

            return (XmlElement)singleNode;
        }

        #endregion

        #region Private Methods

        private static void GetAllNodes(object root, IEnumerable nodesXmlNodeList, NodeListIdentifier nodeListIdentifier)
        {
            if (nodeListIdentifier != null)
            {
                // foreach casts each node to XmlElement. The callback receives the caller's root
                // object, the element and the identifier itself.
                foreach (XmlElement xmlItemNode in nodesXmlNodeList)
                {
                    nodeListIdentifier.GetNodeAction(root, xmlItemNode, nodeListIdentifier);
                }
            }
        }



        public static void GetNodes(object root, XmlNode rootXmlNode, NodeListIdentifier nodeListIdentifier)
        {
            if (nodeListIdentifier == null)
            {
                throw new ArgumentException(Resources.SetupConfigurationReader_GetNodesNodeListIdentifierNotFound);
            }

            // This calls XmlNode's own SelectSingleNode, which takes precedence over the extension
            // method with the same name. NodesName is therefore matched as a relative XPath
            // without the ".//" prefix, which for a plain name means a direct child.
            XmlElement xmlItemNodes = rootXmlNode.SelectSingleNode(nodeListIdentifier.NodesName) as XmlElement;
            if (xmlItemNodes == null)
            {
                throw new ArgumentException(string.Format(Resources.SetupConfigurationReader_GetNodesNodeNamesMissing, nodeListIdentifier.NodesName));
            }

            // Item elements are taken from the container's direct children named NodeName.
            XmlNodeList allXmlLeakMonitorItemNode = xmlItemNodes.SelectNodes(nodeListIdentifier.NodeName);
            if (allXmlLeakMonitorItemNode == null)
            {
                throw new ArgumentException(string.Format(Resources.SetupConfigurationReader_GetNodesNodeNameMissing, nodeListIdentifier.NodeName));
            }

            GetAllNodes(root, allXmlLeakMonitorItemNode, nodeListIdentifier);
        }

        private static XmlElement CreateRequiredXmlElement(XmlDocument xmlDocument, string nodePath)
        {
            XmlElement xmlNode = null;
            // The segments come back deepest first, so the loop below checks from the full path
            // upward until it finds an existing element.
            ElementProperties[] allElements = GetAllElements(nodePath);
            Stack<ElementProperties> path = new Stack<ElementProperties>(allElements.Length);
            if (allElements.Length > 0)
            {
                // For "config/a/b" where only config exists, b and then a are pushed, config is
                // found, and the loop stops.
                foreach (ElementProperties element in allElements)
                {
                    xmlNode = xmlDocument.SelectSingleNode(element.NodePath) as XmlElement;
                    if (xmlNode != null)
                    {
                        break;
                    }
                    path.Push(element);
                }
                // If not even the first segment exists, nothing is created and null is returned.
                if (xmlNode != null)
                {
                    // Enumerating a Stack yields the last pushed item first, so a is created under
                    // config before b is created under config/a. The last created element, b, is
                    // returned.
                    foreach (ElementProperties element in path)
                    {
                        xmlNode = AddNewElementToParent(xmlDocument, element);
                    }
                }
            }
            return xmlNode;
        }

        private static XmlElement AddNewElementToParent(XmlDocument xmlDocument, ElementProperties elementProperties)
        {
            XmlElement xmlNode;
            XmlElement xmlElement = xmlDocument.CreateElement(elementProperties.NodeName);
            xmlNode = null;

            // The parent path is made absolute with a leading slash. If the parent cannot be
            // found, the new element is left unattached and null is returned.
            XmlNode xmlParentNode = xmlDocument.SelectSingleNode(string.Format("/{0}", elementProperties.ParentPath));
            if (xmlParentNode != null)
            {
                xmlNode = xmlParentNode.AppendChild(xmlElement) as XmlElement;
            }
            return xmlNode;

        }
        /// <summary>
        /// Splits the path on "/" and records, for each segment, its name, the path up to it and
        /// its parent's path. For example, "config/a/b" yields (config, config, empty), (a,
        /// config/a, config) and (b, config/a/b, config/a). Returning the stack as an array lists
        /// them deepest first.
        /// </summary>
        private static ElementProperties[] GetAllElements(string nodePath)
        {
            Stack<ElementProperties> elements = new Stack<ElementProperties>();
            StringBuilder completedPath = new StringBuilder();

            foreach (string item in nodePath.Split('/'))
            {
                string parentPath = completedPath.ToString();
                if (completedPath.Length > 0)
                {
                    completedPath.Append("/");
                }
                completedPath.Append(item);

                elements.Push(new ElementProperties(item, completedPath.ToString(), parentPath));
            }
            return elements.ToArray();
        }
        #endregion
    }
}
