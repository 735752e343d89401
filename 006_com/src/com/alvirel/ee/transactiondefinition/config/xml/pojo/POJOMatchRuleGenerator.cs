/*
 * Writes a POJOMatchRule into XML under a pojo-rule element. It first checks that a class match is
 * present, then writes display-name and background. Next come match-class, one split-config per
 * split entry plus one built from the rule's own split fields, and split-exclude. The match-method
 * element is created early but appended last, so it ends up as the final child.
 * POJOMatchRuleParser reads this layout back.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.pojo
{

	using static com.alvirel.ee.transactiondefinition.config.xml.boot.TagNames;

	using POJOMatchRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchRule;
	using POJOMatchTypeHelper = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchTypeHelper;
	using SplitConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.SplitConfig;
	using IMatchPointRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.IMatchPointRule;
	using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;
	using Element = com.alvirel.org.w3c.dom.Element;
	using XMLWriter = com.alvirel.ee.util.xml.XMLWriter;
	using ADMap = com.alvirel.ee.util.csspecific.collections;
	using Convert = System.Convert;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

	internal class POJOMatchRuleGenerator : AMatchRuleGenerator
	{


		public override string getMatchRuleTagName()
		{
			// Returns the same text as POJOEntryPointTagNames.POJO_RULE.
			return "pojo-rule";
		}

		/// <summary>
		/// Adds the match rule detail which is specific to the PojoMatchRule
		/// </summary>
		/// <param name="writer">
		///            is the XMLWriter object for adding a new element in the parent
		///            element and then adding additional nodes recirsively </param>
		/// <param name="pojoRuleElement">
		///            is element under which an additional element or a new parent
		///            element is added based on the match rule </param>
		/// <param name="rule">
		///            is the POJOMatchRule POJO </param>
		public override Element addMatchRuleDetail(XMLWriter writer, Element pojoRuleElement, IMatchPointRule rule)
		{
			// The cast throws InvalidCastException if a rule of another type is passed in.
			POJOMatchRule pojoMatchRule = (POJOMatchRule) rule;

			StringMatch classMatch = pojoMatchRule.getClassMatch();
			// Rejects a missing class match or one whose pattern StringMatch.isEmptyPattern
			// reports as empty. This check runs before anything is written.
			if (classMatch == null || StringMatch.isEmptyPattern(classMatch.getMatchPattern()))
			{
				throw new System.ArgumentException("Class name is not specified");
			}
			if (pojoMatchRule.getDisplayName() != null)
			{
				writer.addTextNode(pojoRuleElement, POJOEntryPointTagNames.DISPLAY_NAME, pojoMatchRule.getDisplayName());
			}
			// The background flag is always written, as "True" or "False" from Convert.ToString on
			// a bool.
			writer.addTextNode(pojoRuleElement, POJOEntryPointTagNames.BACKGROUND, Convert.ToString(pojoMatchRule.isBackgroundTask()));

			Element matchClasssElement = writer.createElement(POJOEntryPointTagNames.MATCH_CLASS);

			// The class match type goes in as the type attribute on match-class, and the pattern
			// goes in a name child element.
			matchClasssElement.setAttribute(TYPE, POJOMatchTypeHelper.getStringValue(pojoMatchRule.getMatchClassType()));
			writer.addTextNode(matchClasssElement, NAME, ParserUtil.getAttributesFor(classMatch));
			pojoRuleElement.appendChild(matchClasssElement);

			StringMatch[] methodMatches = pojoMatchRule.getMethodMatch();
			// Exactly one method match is accepted: a null or empty array, or an empty first
			// pattern, throws here, and more than one throws below. These checks run after the
			// display-name, background and match-class nodes have already been added.
			if (methodMatches == null || methodMatches.Length == 0 || StringMatch.isEmptyPattern(methodMatches[0].getMatchPattern()))
			{
				throw new System.ArgumentException("Method name is not specified");
			}
			if (methodMatches.Length > 1)
			{
				throw new System.ArgumentException("Cannot not specify more than one method match");
			}

			Element matchMethodsElement = writer.createElement(POJOEntryPointTagNames.MATCH_METHOD);
			foreach (StringMatch methodMatch in methodMatches)
			{
				writer.addTextNode(matchMethodsElement, NAME, ParserUtil.getAttributesFor(methodMatch));
			}

			// Each array entry goes through addSplitConfigDetail, which silently drops entries
			// whose split operation type is 0.
			SplitConfig[] splitConfig = pojoMatchRule.getSplitConfig();
			if (splitConfig != null)
			{
				foreach (SplitConfig config in splitConfig)
				{
					addSplitConfigDetail(writer, pojoRuleElement, config);
				}
			}

			// Builds a temporary SplitConfig from the rule's own split operation fields, so those
			// fields are written as one more split-config element. When that type is 0, nothing is
			// written for them.
			SplitConfig sConfig = new SplitConfig();
			sConfig.setSplitOperation(pojoMatchRule.getSplitOperation());
			sConfig.setSplitOperationType(pojoMatchRule.getSplitOperationType());
			addSplitConfigDetail(writer, pojoRuleElement, sConfig);

			if (pojoMatchRule.getExcludes() != null)
			{
				writer.addTextNode(pojoRuleElement, POJOEntryPointTagNames.SPLIT_EXCLUDE, ParserUtil.getAttributesFor(pojoMatchRule.getExcludes()));
			}
			// Appended only here, after split-config and split-exclude, so match-method is the
			// last child of the rule element.
			pojoRuleElement.appendChild(matchMethodsElement);

			return pojoRuleElement;
		}

		private void addSplitConfigDetail(XMLWriter writer, Element pojoRuleElement, SplitConfig splitConfig)
		{
			// A type of 0 means there is no split, and nothing is written.
			if (splitConfig.getSplitOperationType() == 0)
			{
				return;
			}

			ADMap.ADMap<string, string> attr = new ADMap.ADHashMap<string, string>();
			// The numeric type is written as text, e.g. 3 becomes the attribute type="3".
			attr.put(TYPE, Convert.ToString(splitConfig.getSplitOperationType()));

			// The operation attribute is added only when the operation string is not empty.
			if (!StringOperations.isEmpty(splitConfig.getSplitOperation()))
			{
				attr.put(POJOEntryPointTagNames.OPERATION, Convert.ToString(splitConfig.getSplitOperation()));
			}
			writer.addTextNode(pojoRuleElement, POJOEntryPointTagNames.SPLIT_CONFIG, attr);
		}

	}


}
