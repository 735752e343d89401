using System;
using System.Xml;
using Logger = AlviRel.Infrastructure.Common.Logging.Logger;

namespace AlviRel.Infrastructure.Common.Xml
{
    /// <summary>
    /// This class is the object representation of an element which is an Xml list.
    /// </summary>
    public class NodeListIdentifier
    {
        /// <summary>
        /// The plural is formed by appending "s" only. For example, "Server" gives "Servers".
        /// Irregular plurals are not handled.
        /// </summary>
        private const string PluralNodeNameTemplate = "{0}s";

        /// <summary>
        /// Both arguments are required. A null delegate throws ArgumentException rather than
        /// ArgumentNullException.
        /// </summary>
        public NodeListIdentifier(string nodeName, NodeAction getNodeAction)
        {
            this.NodeName = nodeName;
            if (string.IsNullOrEmpty(nodeName))
            {
                throw new ArgumentException(Properties.Resources.NodeListIdentifier_NodeNameCanNotFound);
            }
            this.GetNodeAction = getNodeAction;
            if (getNodeAction == null)
            {
                throw new ArgumentException(Properties.Resources.NodeListIdentifier_NodeActionNotFound);
            }
        }

        /// <summary>
        /// The name of the list.
        /// </summary>
        public string NodeName { get; private set; }
        
        /// <summary>
        /// The name of the list in plural.
        /// </summary>
        public string NodesName
        {
            get
            {
                // Computed on each read from NodeName.
                return string.Format(PluralNodeNameTemplate, NodeName);
            }
        }
        
        /// <summary>
        /// The nodeAction to be used to get the list.
        /// </summary>
        public NodeAction GetNodeAction { get; private set; }

        /// <summary>
        /// A delegate for defining the actions required to create a node of the list.
        /// </summary>
        /// <param name="root">The root Xml node.</param>
        /// <param name="nodeXmlElement">The node to be created.</param>
        /// <param name="nodeListIdentifier">The nodeList indetifier info for the node.</param>
        public delegate void NodeAction(Object root, XmlElement nodeXmlElement, NodeListIdentifier nodeListIdentifier);
    }
}
