using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.xml;
using System;
using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{

	public class AgentConfigXMLParseUtility
	{

		//XML Attribute names specific to AgentConfig parsing only
		private const bool DEFAULT_MUTABLE = true; // by default all properties are mutable

		/*
		 * For a given config element and tag name (e.g. proxy-credentials and property), get a map of AgentConfigProperty represented in the configNode.
		 * Origin is also captured as part of the parsing. 
		 */
		public static ADMap<string, AgentConfigPropertyValue> getPropertiesForElementAsMap(Element configNode, string tagName, AgentConfigOrigin? origin)
		{

			// Keys come from the "name" attribute, so a later element with the same name replaces
			// an earlier one and the last occurrence wins.
			ADMap<string, AgentConfigPropertyValue> propertyMap = new ADHashMap<string, AgentConfigPropertyValue>();
			foreach (Element currPropertyNode in XMLParseUtility.getListOfDirectSiblingsUnderWithName(configNode, tagName))
			{
				//Get the name and value attributes from DOM
				string propertyKey = currPropertyNode.getAttribute("name");
				string propertyValue = currPropertyNode.getAttribute("value");
				// When the "mutable" attribute is missing or doesn't parse as a boolean, the
				// property falls back to DEFAULT_MUTABLE, which makes it mutable.
				bool mutable = StringOperations.safeParseBoolean(currPropertyNode.getAttribute("mutable"), DEFAULT_MUTABLE);

				//Create AgentConfigProperty for the current element 
				AgentConfigPropertyValue property = new AgentConfigPropertyValue(propertyValue, origin, mutable);

				//Have the AgentConfigProperty part of the set that this method will return
				propertyMap.put(propertyKey, property);
			}

			// Every entry gets the same origin, which may be null. If no elements match tagName,
			// the map comes back empty rather than null.
			return propertyMap;

		}

		/*
		 * Converts a received config map to a simple property map.
		 */
		public static ADMap<string, string> getPropertyMapFromAgentConfigPropertyMap(ADMap<string, AgentConfigPropertyValue> agentConfigPropertyMap)
		{
			// A null input gives a null result, while an empty input gives an empty map, so
			// callers can tell "no map" from "no properties".
			if (agentConfigPropertyMap == null)
			{
				return null;
			}

			ADMap<string, string> propertyMap = new ADHashMap<string, string>();
			foreach (string key in agentConfigPropertyMap.Keys)
			{
				// Only the value survives the conversion; origin and mutability are dropped.
				AgentConfigPropertyValue currAgentConfigProperty = agentConfigPropertyMap.@get(key);
				propertyMap.put(key, currAgentConfigProperty.getValue());
			}
			return propertyMap;
		}
	} //end of AgentConfigXMLParseUtility

}
