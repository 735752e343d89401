#pragma warning disable 109
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml
{
	using System;
	using com.alvirel.ee.util.xml;
	using com.alvirel.ee.util.stringop;
	using com.alvirel.ee.controller.api.dto;
	using com.alvirel.ee.controller.api.dto.transactionmonitor;
	using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
	using com.alvirel.ee.transactiondefinition.config.xml;
	using com.alvirel.ee.transactiondefinition.config.xml.boot;
	using com.alvirel.ee.util.csspecific.collections;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.transactiondefinition;
	using com.alvirel.org.w3c.dom;
	using com.alvirel.util.org.apache.log4j;

    /// <summary>
    /// EntryPointConfigParser - Handler to process Entry Point XML object.
    /// </summary>
    public class EntryPointConfigParser : TransactionDefinitionConfigurationConstants
	{
		/// <summary>
		/// 
		/// <p> rootElement is the root element, namely 'entry' point.
		/// </p>
		/// </summary>
		private Element rootElement;

		/// <summary>
		/// 
		/// <p> TransactionMatchRuleParser to process the match element.
		/// </p>
		/// </summary>
		private TransactionMatchRuleParser matchRuleParser;

		/// <summary>
		/// 
		/// <p> NamingSchemeParser to process the naming scheme element.
		/// </p>
		/// </summary>
		private INamingSchemeParser namingSchemeParser;

		private static readonly Logger log = Logger.getLogger(typeof(EntryPointConfigParser));

        /// <summary>
        /// Constructor for the EntryPointConfigParser.
        /// 
        /// </summary>
        /// <param name="rootElement"> </param>
        /// <param name="matchRuleParser"> </param>
        /// <param name="namingSchemeParser"> </param>
        public EntryPointConfigParser(Element rootElement, TransactionMatchRuleParser matchRuleParser, INamingSchemeParser namingSchemeParser)
		{
			this.rootElement = rootElement;
			this.matchRuleParser = matchRuleParser;
			this.namingSchemeParser = namingSchemeParser;
		}

        /// <summary>
        /// 
        /// <p> Builds the TransactionMatchPointConfig object based on the XML element.
        /// </p>
        /// 
        /// </summary>
        /// <returns> TransactionMatchPointConfig.
        ///  </returns>
        public virtual TransactionMatchPointConfig parseMatchPointConfig()
		{
			TransactionMatchPointConfig config = null;

			if (rootElement != null)
			{
				if (log.isTraceEnabled())
				{
					log.trace("Matchpoint config is:" + XMLUtils.toMinimalXMLString(rootElement));
				}

				//get 'enabled' attribute
				bool enabled = Convert.ToBoolean(XMLUtils.getAttributeMap(rootElement).get(ENABLED));

				// Discovery is parsed before the custom list.
				MatchPointDiscoveryConfig discoveryConfig = processDiscoveryConfig(rootElement);

				List<CustomMatchPointDefinition> customMatchPointList = getCustomMatchPointList();

				config = new TransactionMatchPointConfig(enabled, discoveryConfig, customMatchPointList);
			}
			else
			{
				log.debug("No entry points are configured. BT monitoring will not start.");
				// With no root element, monitoring is disabled and both the discovery config and
				// the custom list are null.
				config = new TransactionMatchPointConfig(false, null, null);
			}

			return config;
		}

		private List<CustomMatchPointDefinition> getCustomMatchPointList()
		{
			// A missing custom match points element gives a null list, not an empty one. An
			// element with no children gives an empty list.
			Element customMatchPointNodes = (Element)XMLUtils.getFirstChild(rootElement, CUSTOM_MATCH_POINTS);
			if (customMatchPointNodes != null)
			{
				return processCustomMatchPointList(customMatchPointNodes);
			}
			else
			{
				return null;
			}
		}

        /// <summary>
        /// Method to process the discovery config element below the given element.
        /// 
        /// </summary>
        /// <param name="parentElement"> the element holding the discovery config element</param>
        /// <returns> the discovery config object.</returns>
        private MatchPointDiscoveryConfig processDiscoveryConfig(Element parentElement)
		{
			MatchPointDiscoveryConfig discoveryConfig;
			log.trace("Processing discovery config.");
			object discoveryConfigNode = XMLUtils.getFirstChild(parentElement, DISCOVERY_CONFIG);
			// The "is" test is false for null too, so a missing discovery element yields a
			// disabled discovery config with no naming scheme and no exclude rules.
			if (discoveryConfigNode is Element)
			{
				Element discoveryConfigElement = (Element)discoveryConfigNode;
				// Convert.ToBoolean gives false when the attribute is missing (null) and accepts
				// "true"/"false" in any case. Any other text throws FormatException, which nothing
				// in this parser catches.
				bool enabled = Convert.ToBoolean(XMLUtils.getAttributeMap(discoveryConfigElement).get(ENABLED));

				Element namingSchemeElement = (Element)XMLUtils.getFirstChild(discoveryConfigElement, NAMING_SCHEME);
				string namingSchemeType = XMLUtils.getAttributeMap(namingSchemeElement).get(TYPE);
				if (log.isTraceEnabled())
				{
					log.trace("Naming scheme type to be used:" + namingSchemeType);
				}
				INamingScheme namingScheme = namingSchemeParser.parseNamingScheme(namingSchemeType);
				discoveryConfig = new AgentMatchPointDiscoveryConfig(enabled, namingScheme, getExcludedMatchPointsRules(discoveryConfigElement), log);

				//Update the naming config.
				DiscoveryNamingConfig namingConfig = new DiscoveryNamingConfig();
				namingConfig.setNamingSchemeType(namingSchemeType);
				discoveryConfig.setNamingConfig(namingConfig);

				object discoveryResObj = discoveryConfigElement.getAttribute(DISCOVERY_LEVEL);

				// The comparison with "DEFAULT" is case-sensitive. For "DEFAULT" or a non-string
				// value the resolution is not set and keeps whatever the config already holds.
				if ((discoveryResObj is string)&&(!"DEFAULT".Equals((string)discoveryResObj)))
				{
					discoveryConfig.setDiscoveryResolution(DiscoveryResolutionHelper.getEnumValue((string)discoveryResObj));
				}

				//Get all the properties that are also store in the naming config
				object namingProperties = XMLUtils.getChildPropertyMap(namingSchemeElement, PROPERTIES);

				// "as" yields null when the property object is not a Map<string, string>.
				discoveryConfig.setNamingSchemeProperties(namingProperties as Map<string, string>);

				// This cast, unlike the one above, throws InvalidCastException when the object is
				// a non-null value of another type.
				namingConfig.setProperties(NameValuePair.convertMap((Map<string, string>)namingProperties));
			}
			else
			{
				log.debug("Discovery is disabled, because of no naming scheme.");
				discoveryConfig = new AgentMatchPointDiscoveryConfig(false, null, null, log);
			}

			return discoveryConfig;
		}

        /// <summary>
        /// Method to process list of customMatchPoints definitions.
        /// 
        /// </summary>
        /// <param name="customMatchPointNodes"> the customMatchPointNodes.</param>
        /// <returns> the list of customMatchPoint config.</returns>
        private List<CustomMatchPointDefinition> processCustomMatchPointList(Element customMatchPointNodes)
		{
			NodeList customMatchPoints = XMLUtils.getChildElements(customMatchPointNodes, CUSTOM_MATCH_POINT);
			List<CustomMatchPointDefinition> customMatchPointDefinition = new List<CustomMatchPointDefinition>();

			// A custom match point that fails to parse is logged and skipped, so one bad entry
			// never drops the rest. The result keeps document order and may be shorter than the
			// child count.
			foreach (Element element in customMatchPoints)
			{
				try
				{
					customMatchPointDefinition.add(parseCustomMatchPoint(element));
				}
				catch (Exception ex)
				{
					log.warn("Could not parse custom match point definition. Moving on to next one.", ex);
				}
			}
			return customMatchPointDefinition;
		}

        /// <summary>
        /// Method to process custom match point and build the CustomMatchPointDefinition object.
        /// </summary>
        /// <param name="customMatchPoint"> the customMatchPoint element.</param>
        /// <returns> a CustomMatchPointDefinition instance</returns>
        private CustomMatchPointDefinition parseCustomMatchPoint(Element customMatchPoint)
		{
			Map<string, string> customMatchPointAttributes = XMLUtils.getAttributeMap(customMatchPoint);
			string name = customMatchPointAttributes.get(NAME);
			// 0 is passed as the fallback for the id.
			long id = NumberUtils.convertToLong(customMatchPointAttributes.get(ID), 0);

			Element customMatchPointMatchPointRule = (Element)XMLUtils.getFirstChild(customMatchPoint, matchRuleParser.getType());

			if (log.isTraceEnabled())
			{
				log.trace("Match Point configuration: " + XMLUtils.toMinimalXMLString(customMatchPointMatchPointRule));
			}
			IMatchPointRule customMatchPointRule = getMatchPointRule(customMatchPointMatchPointRule);

			if (log.isTraceEnabled())
			{
				log.trace("Match point Rule to be registered: " + customMatchPointRule);
			}

			CustomMatchPointDefinition customMatchPointDefinition = new CustomMatchPointDefinition(name, customMatchPointRule);

			//set the id to the custom match point
			customMatchPointDefinition.setId(id);
			return customMatchPointDefinition;
		}

        /// <summary>
        /// Method to get the list of excluded match point rules.
        /// 
        /// </summary>
        /// <param name="xml"> the discoveryXml object containing the excluded rule element.</param>
        /// <returns> list of excluded rules.</returns>
        private ExcludeRule[] getExcludedMatchPointsRules(Element xml)
		{
			Element excludedMatchPointElement = (Element)XMLUtils.getFirstChild(xml, EXCLUDED_MATCH_POINTS);
			if (excludedMatchPointElement == null)
			{
				// When no excluded element exists, an empty array is returned rather than null.
				return new ExcludeRule[0];
			}
			else
			{
				NodeList rules = XMLUtils.getChildElements(excludedMatchPointElement,MATCH);
				// The array is sized from the child count and filled one slot per rule. There is
				// no per-rule catch here, so a rule that throws aborts the whole discovery parse.
				ExcludeRule[] excludeRules = new ExcludeRule[rules.Count];
				int i = 0;
				foreach (Element rule in rules)
				{
					Element excludedRuleMatchPoint = (Element)XMLUtils.getFirstChild(rule, matchRuleParser.getType());

                    if (log.isDebugEnabled())
                    {
	                    log.debug("Excluded match point element as rule:" + XMLUtils.toMinimalXMLString(excludedRuleMatchPoint));
                    }
					IMatchPointRule ipr = getMatchPointRule(excludedRuleMatchPoint);
					if (log.isDebugEnabled())
					{
						log.debug("Excluded match point rule is:" + ipr);
					}
					// Exclude rules carry no name, only the parsed rule.
					excludeRules[i++] = new ExcludeRule(null, ipr);
				}
				return excludeRules;
			}
		}

        /// <summary>
        /// Method to process a match point element and build out the IMatchPointRule.
        /// </summary>
        /// <param name="matchPointElement"> the match point element.</param>
        /// <returns> the match point rule</returns>
        private IMatchPointRule getMatchPointRule(Element matchPointElement)
		{
			return matchRuleParser.createMatchPoint(matchPointElement);
		}



	}
}
#pragma warning restore 109
