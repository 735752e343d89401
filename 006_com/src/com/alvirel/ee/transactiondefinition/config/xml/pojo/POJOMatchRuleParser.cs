/*
 * Reads a pojo-rule element back into a POJOMatchRule, mirroring POJOMatchRuleGenerator. parse
 * first collects the class match, display name, background flag and all method matches, then
 * builds the rule through the overridable getMatchRule. It then runs parseCommon and sets the
 * display name and background flag. Last, it gathers every split-config element into the rule's
 * split array and reads the first split-exclude, if there is one.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.pojo
{

	using static com.alvirel.ee.transactiondefinition.config.xml.boot.TagNames;

	using POJOMatchRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchRule;
	using POJOMatchType = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchType;
	using POJOMatchTypeHelper = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchTypeHelper;
	using SplitConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.SplitConfig;
	using IMatchPointRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.IMatchPointRule;
	using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;
	using Element = com.alvirel.org.w3c.dom.Element;
	using XMLParseUtility = com.alvirel.ee.util.xml.XMLParseUtility;
	using System.Collections.Generic;
	using Convert = System.Convert;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;

	internal class POJOMatchRuleParser : AMatchRuleParser, IMatchPointRuleParser
	{


		/// <summary>
		/// A subclass can override this factory to return its own POJOMatchRule type; parse then
		/// fills in whatever object it returns.
		/// </summary>
		protected internal virtual POJOMatchRule getMatchRule(POJOMatchType? matchClassType, StringMatch classMatch, StringMatch[] methodMatch)
		{
			return new POJOMatchRule(matchClassType, classMatch, methodMatch);
		}

		public virtual string getMatchRuleTagName()
		{
			return POJOEntryPointTagNames.POJO_RULE;
		}

		public virtual IMatchPointRule parseMatchRule(Element matchRuleElement)
		{
			return parse(matchRuleElement);
		}

		public virtual POJOMatchRule parse(Element pojoRuleElement)
		{
			Element matchClassElement = XMLParseUtility.getFirstDirectChildUnderWithName(pojoRuleElement, POJOEntryPointTagNames.MATCH_CLASS);
			// The type attribute string is turned back into the enum through POJOMatchTypeHelper,
			// the reverse of the string form the generator writes.
			POJOMatchType? classMatchType = POJOMatchTypeHelper.getEnumValue(XMLParseUtility.getAttributeMapForElement(matchClassElement).get(TYPE));
			StringMatch classMatch = ParserUtil.convertNode(XMLParseUtility.getFirstDirectChildUnderWithName(matchClassElement, NAME));

			string displayName = XMLParseUtility.getTextForTagForElement(pojoRuleElement, POJOEntryPointTagNames.DISPLAY_NAME);
			// Convert.ToBoolean accepts the "True"/"False" text the generator writes, ignoring
			// case; any other non-null text throws FormatException.
			bool backgroundTask = Convert.ToBoolean(XMLParseUtility.getTextForTagForElement(pojoRuleElement, POJOEntryPointTagNames.BACKGROUND));

			// Reads every match-method sibling, so the array size follows the XML. The generator
			// itself writes exactly one.
			List<Element> matchMethodElement = XMLParseUtility.getListOfDirectSiblingsUnderWithName(pojoRuleElement, POJOEntryPointTagNames.MATCH_METHOD);
			StringMatch[] methodMatch = new StringMatch[matchMethodElement.Count];
			int i = 0;
			foreach (Element matchMethod in matchMethodElement)
			{
				methodMatch[i++] = ParserUtil.convertNode(XMLParseUtility.getFirstDirectChildUnderWithName(matchMethod, NAME));
			}
			POJOMatchRule matchRule = getMatchRule(classMatchType, classMatch, methodMatch);

			// parseCommon runs on the rule before the display name and background flag are set.
			parseCommon(pojoRuleElement, matchRule);
			matchRule.setDisplayName(displayName);
			matchRule.setBackgroundTask(backgroundTask);

			List<Element> splitConfigElements = XMLParseUtility.getListOfDirectSiblingsUnderWithName(pojoRuleElement, POJOEntryPointTagNames.SPLIT_CONFIG);

			List<SplitConfig> splitConfigList = new List<SplitConfig>();

			foreach (Element splitConfigElement in splitConfigElements)
			{
				if (splitConfigElement != null)
				{
					// A type attribute that is missing or not numeric becomes 0. The generator
					// treats 0 as having no split.
					int splitOperationType = StringOperations.safeParseInteger(splitConfigElement.getAttribute(TYPE), 0);
					// Each split-config element becomes one array entry here, including the one
					// the generator builds from the rule's own split operation fields.
					string splitOperation = splitConfigElement.getAttribute(POJOEntryPointTagNames.OPERATION);

					SplitConfig splitConfig = new SplitConfig();
					splitConfig.setSplitOperation(splitOperation);
					splitConfig.setSplitOperationType(splitOperationType);
					splitConfigList.Add(splitConfig);
				}
			}
			// With no split-config elements, the split array is left unset instead of being set to
			// an empty array.
			if (splitConfigList.Count != 0)
			{
				matchRule.setSplitConfig(CollectionHelper.collectionToArray(splitConfigList, new SplitConfig[splitConfigList.Count]));
			}

			// Only the first direct split-exclude child is read.
			Element excludesElement = XMLParseUtility.getFirstDirectChildUnderWithName(pojoRuleElement, POJOEntryPointTagNames.SPLIT_EXCLUDE);

			if (excludesElement != null)
			{
				matchRule.setExcludes(ParserUtil.convertNode(excludesElement));
			}

			return matchRule;
		}



	}

}
