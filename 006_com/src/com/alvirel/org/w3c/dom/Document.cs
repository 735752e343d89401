/*
 * Wraps an XmlDocument behind Java-style DOM method names, handing out Element wrappers for its
 * root and for new elements. appendChild turns an InvalidOperationException or ArgumentException
 * from the framework into DOMException, which keeps the original as its inner exception.
 */
using System;
using System.Xml;

namespace com.alvirel.org.w3c.dom
{
    public class Document
    {
        private readonly Lazy<Element> documentElem;

        private readonly XmlDocument baseDoc;
        public XmlDocument getBaseDoc()
        {
            return baseDoc;
        }

        public Document(XmlDocument underlyingDoc)
        {
            baseDoc = underlyingDoc;
            // PublicationOnly lets several threads build the root wrapper at once but hands all of
            // them the one instance that is published first; the root is read on first use, not
            // here.
            documentElem = new Lazy<Element>(() => new Element(baseDoc.DocumentElement), System.Threading.LazyThreadSafetyMode.PublicationOnly);
        }
        public virtual Element getDocumentElement()
        {
            return this.documentElem.Value;
        }

        public virtual Element createElement(string p)
        {
            // The new element belongs to this document but is not yet in its tree; appendChild on
            // a parent or the document attaches it.
            return new Element(baseDoc.CreateElement(p));
        }

        public virtual void appendChild(Element elem)
        {
            try
            {
                baseDoc.AppendChild(elem.getBaseElement());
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

        public virtual XmlText createTextNode(string p)
        {
            return baseDoc.CreateTextNode(p);
        }
    }

    class DOMException : Exception
    {
        public DOMException(Exception ae) : base(ae.Message, ae)
        {
        }
    }
}
