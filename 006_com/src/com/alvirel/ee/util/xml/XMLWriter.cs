/*
 * Builds elements and text nodes in one wrapped XmlDocument, either supplied by the caller or
 * created empty with no resolver, and turns elements into their outer XML string. Element creation
 * and appending go through the shared document, so every node made here belongs to it.
 */
using System;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.util.xml
{
	using ExceptionOperations = com.alvirel.ee.util.exceptionop.ExceptionOperations;
	using Document = com.alvirel.org.w3c.dom.Document;
	using Element = com.alvirel.org.w3c.dom.Element;


	internal class XMLWriter
	{
		protected internal static readonly string EMPTY_STRING = "";

        private Document doc;

		public XMLWriter(Document doc)
		{
			this.doc = doc;
		}

		public XMLWriter()
		{
			doc = new Document(new System.Xml.XmlDocument(){XmlResolver = null});
		}

		//Careful this is used to serialize before insertion of transactiondefintion into appconfig.xml
		public static string safeGetStringRepresentationForElement(Element serviceElement)
		{
			// Any failure is printed, and an empty string is returned instead of an exception.
			try
			{
				return getStringRepresentationForElement(serviceElement);
			}
			catch (Exception t)
			{
				ExceptionOperations.printStackTrace(t);
			}
			return EMPTY_STRING;
		}

		public static string getStringRepresentationForElement(Element serviceElement)
		{
			try
			{
                // The result is the element's OuterXml, which includes its own tag; any failure is
                // rethrown as XMLWriteException.
                return serviceElement.getBaseElement().OuterXml;
			}
			catch (Exception e)
			{
                throw new XMLWriteException(e);
			}
		}

		public static void saveToFile(Element transactionDefinitionElement, string filePath)
		{
		}

		/// <returns> returns value or an empty string if value is null. </returns>
		private string getSafeStringValue(string value)
		{
			return value ?? EMPTY_STRING;
		}

		/// <summary>
		/// Creates tagName holding text, with null turned into an empty string, appends it as the
		/// last child of addToElement and returns the new child.
		/// </summary>
		public virtual Element addTextNode(Element addToElement, string tagName, string text)
		{
			Element tagNameElement = doc.createElement(tagName);
			System.Xml.XmlText textNode = doc.createTextNode(getSafeStringValue(text));
			tagNameElement.appendChild(textNode);
			addToElement.appendChild(tagNameElement);
			return tagNameElement;
		}

		public virtual Document getDocument()
		{
			return doc;
		}

		public virtual void saveToFile(string identityConfigFilePath)
		{
		}

		public virtual void addTextNode(Element element, string tagName, bool text)
		{
			// bool.ToString gives "True" or "False", so one of those becomes the stored text.
			addTextNode(element, tagName, text.ToString());
		}

		public virtual Element createElement(string elementName)
		{
			// The element belongs to the document but is not attached anywhere; the caller must
			// append it.
			return doc.createElement(elementName);
		}

		/// <summary>
		/// Adds an empty child whose attributes come from the map; unlike the string overload, it
		/// returns nothing.
		/// </summary>
		public virtual void addTextNode(Element addToElement, string tagName, ADMap<string, string> attributes)
		{
			Element tagNameElement = doc.createElement(tagName);
			foreach (string key in attributes.Keys)
			{
                tagNameElement.setAttribute(key, attributes.get(key));
            }
			addToElement.appendChild(tagNameElement);
		}
	}

}
