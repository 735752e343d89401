/*
 * Wraps an XmlElement behind Java-style DOM calls, forwarding each call to the wrapped element.
 * Calls that change the element rethrow the framework's ArgumentException and
 * InvalidOperationException as DOMException with the original inside, and setAttribute does so for
 * any exception. Read calls pass results and exceptions through unchanged.
 */
using System;
using System.Xml;

namespace com.alvirel.org.w3c.dom

{
    public class Element
    {
        private readonly XmlElement baseElem;

        public Element(XmlElement elem)
        {
            this.baseElem = elem;
        }

        public virtual XmlElement getBaseElement()
        {
            return baseElem;
        }

        public virtual void removeAttribute(string p)
        {
            try
            {
                baseElem.RemoveAttribute(p);
            }
            catch (ArgumentException e)
            {
                throw new DOMException(e);
            }
        }

        public virtual String getAttribute(string p)
        {
            // XmlElement.GetAttribute returns an empty string, not null, for a missing attribute,
            // so use hasAttribute to tell a missing attribute from an empty one.
            return baseElem.GetAttribute(p);
        }

        public virtual bool hasAttribute(string p)
        {
            return baseElem.HasAttribute(p);
        }

        public virtual string getTextContent()
        {
            // InnerText joins the text of all descendant nodes, not just direct text children.
            return baseElem.InnerText;
        }

        public virtual XmlNodeList getChildNodes()
        {
            return baseElem.ChildNodes;
        }

        public virtual XmlNamedNodeMap getAttributes()
        {
            return baseElem.Attributes;
        }

        /// <summary>
        /// Name includes any namespace prefix, such as "ns:item" for a prefixed element.
        /// </summary>
        public String getTagName()
        {
            return baseElem.Name;
        }

        public virtual void appendChild(XmlText text)
        {
            try
            {
                baseElem.AppendChild(text);
            }
            catch (InvalidOperationException e)
            {
                throw new DOMException(e);
            }
            catch (ArgumentException e)
            {
                throw new DOMException(e);
            }
        }

        public virtual void appendChild(Element element)
        {
            try
            {
                // Reads the other wrapper's private baseElem directly, which C# allows within the
                // same class.
                baseElem.AppendChild(element.baseElem);
            }
            catch (System.InvalidOperationException e)
            {
                throw new DOMException(e);
            }
            catch (System.ArgumentException e)
            {
                throw new DOMException(e);
            }
        }

        public virtual void setAttribute(string key, string value)
        {
            try
            {
                baseElem.SetAttribute(key, value);
            }
            catch (ArgumentException e)
            {
                throw new DOMException(e);
            }
            catch (InvalidOperationException e)
            {
                throw new DOMException(e);
            }
            catch (Exception e)
            {
                // Any other exception from SetAttribute also comes out as DOMException, so callers
                // need to catch only that type.
                throw new DOMException(e);
            }        
        }
    }
}
