/*
 * Turns one instrumentation XML element into a POJOMethodDefinition describing which class and
 * method to match. The optional transformationId attribute sets the id. The class-name and
 * method-name child elements must be non-empty, and match-type must be one of four names.
 * param-types and match-no-args-only are optional. A missing required value or an unknown match
 * type raises InvalidActivityXmlConfigException, so no partial definition is returned.
 */
using System;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
  internal class CustomActivityXmlConfigParserHelper
  {
    private const String TRANSFORMATION_ID = "transformationId";

    private const String CLASS_NAME = "class-name";
    private const String METHOD_NAME = "method-name";

    private const String MATCH_TYPE = "match-type";
    private const String PARAM_TYPES = "param-types";
    private const String MATCH_NO_ARGS_ONLY = "match-no-args-only";

    public static POJOMethodDefinition parseInstrumentationConfig(Element instrumentationElem)
    {
      POJOMethodDefinition methodDefinition = new POJOMethodDefinition();
      if (instrumentationElem.hasAttribute(TRANSFORMATION_ID))
      {
        // Convert.ToInt32 throws FormatException for non-numeric text, not the configuration
        // exception used for the other checks.
        methodDefinition.setId(Convert.ToInt32(instrumentationElem.getAttribute(TRANSFORMATION_ID)));
      }

      String className = XMLParseUtility.getTextForTagForElement(instrumentationElem, CLASS_NAME);
      if (StringOperations.isEmpty(className))
      {
        throw new InvalidActivityXmlConfigException("<class-name> cannot be empty");
      }
      methodDefinition.setClassName(className);

      String methodName = XMLParseUtility.getTextForTagForElement(instrumentationElem, METHOD_NAME);
      if (StringOperations.isEmpty(methodName))
      {
        throw new InvalidActivityXmlConfigException("<method-name> cannot be empty");
      }
      methodDefinition.setMethodName(methodName);

      // Any text other than the four accepted names throws here, so this element cannot be
      // silently wrong.
      POJOMatchType? matchType = parsePOJOMatchType(XMLParseUtility.getTextForTagForElement(instrumentationElem, MATCH_TYPE));
      methodDefinition.setMatchType(matchType);

      String methodParameterTypes = XMLParseUtility.getTextForTagForElement(instrumentationElem, PARAM_TYPES);
        if (StringOperations.isNotEmpty(methodParameterTypes))
        {
            // Comma-separated types such as "int,string" become an array. Empty text leaves the
            // parameter types unset.
            methodDefinition.setMethodParameterTypes(StringOperations.parseCommaSeparatedStringToArray(methodParameterTypes));
        }

        String matchNoArgsOnly = XMLParseUtility.getTextForTagForElement(instrumentationElem, MATCH_NO_ARGS_ONLY);
        // Absent or unparseable text counts as false, and false leaves the definition's existing
        // value untouched instead of setting it.
        if (StringOperations.safeParseBoolean(matchNoArgsOnly, false))
        {
            methodDefinition.setMatchNoArgsOnly(true);
        }

        return methodDefinition;
    }

    /// <summary>
    /// Comparison ignores case, so "matches_class" is accepted. The error message echoes the
    /// rejected text.
    /// </summary>
    internal static POJOMatchType? parsePOJOMatchType(String matchType)
    {
        if (StringOperations.eqIgnoresCase(matchType, "MATCHES_CLASS"))
        {
            return POJOMatchType.MATCHES_CLASS;
        }
        if (StringOperations.eqIgnoresCase(matchType, "INHERITS_FROM_CLASS"))
        {
            return POJOMatchType.INHERITS_FROM_CLASS;
        }
        if (StringOperations.eqIgnoresCase(matchType, "IMPLEMENTS_INTERFACE"))
        {
            return POJOMatchType.IMPLEMENTS_INTERFACE;
        }
        if (StringOperations.eqIgnoresCase(matchType, "HAS_CLASS_ANNOTATION"))
        {
            return POJOMatchType.HAS_CLASS_ANNOTATION;
        }
        throw new InvalidActivityXmlConfigException("Invalid <match-type> : " + matchType);
    }
  }
}
