/*
 * Exception that wraps an XmlException, reusing its message and keeping the original as the inner
 * exception.
 */
using System;

namespace com.alvirel.org.xml.sax
{
    internal class SAXException : Exception
    {
        public SAXException(System.Xml.XmlException xmlException) : base(xmlException.Message, xmlException)
        {
            
        }
    }
}
