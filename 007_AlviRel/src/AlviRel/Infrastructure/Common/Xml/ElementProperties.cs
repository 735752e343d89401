using System;
using Logger = AlviRel.Infrastructure.Common.Logging.Logger;

namespace AlviRel.Infrastructure.Common.Xml
{
    /// <summary>
    /// This class is the object representation of the properties of an Xml element.
    /// </summary>
    public class ElementProperties
    {
        /// <summary>
        /// This is the constructor of ElementProperties class which initializes its properties.
        /// </summary>
        /// <param name="nodeName">Sets the value of NodeName property.</param>
        /// <param name="nodePath">Sets the value of NodePath property.</param>
        /// <param name="parentPath">Sets the value of ParentPath property.</param>
        public ElementProperties(string nodeName, string nodePath, string parentPath)
        {
            // Name and path are required, and empty or null values throw ArgumentException. The
            // property is set before the check, but the throw aborts construction anyway.
            this.NodeName = nodeName;
            if (string.IsNullOrEmpty(nodeName))
            {
                throw new ArgumentException("The node name cannot be null or empty.");
            }
            this.NodePath = nodePath;
            if (string.IsNullOrEmpty(nodePath))
            {
                throw new ArgumentException("The node path cannot be null or empty.");
            }
            // ParentPath is optional. Null becomes an empty string, so readers never need a null
            // check.
            this.ParentPath = parentPath ?? string.Empty;
        }

        /// <summary>
        /// This property defines the name of the Xml element.
        /// </summary>
        public string NodeName { get; private set; }
        
        /// <summary>
        /// This property defines the path to the Xml element.
        /// </summary>
        public string NodePath { get; private set; }
        
        /// <summary>
        /// This property defines the path to the parent of the Xml element.
        /// </summary>
        public string ParentPath { get; private set; }
    }
}
