/*
 * Builds a ServletMatchRule from a servlet-rule XML element by reading each optional child element
 * and copying what it finds into the rule. parseMatchRule starts a fresh rule and applies the
 * shared fields through AMatchRuleParser.parseCommon. parse then runs one setter per child in a
 * fixed order, and every setter writes into the servletMatchRule field, so that field must hold
 * the target rule before they run. A missing child leaves the matching rule property unset.
 * Parameter, header, cookie or HTTP method entries that raise ArgumentException are printed and
 * dropped, while boolean and integer conversion errors in the XPath and method-split sections
 * propagate to the caller.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using HTTPMethod = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.HTTPMethod;
using com.alvirel.ee.transactiondefinition.config.xml;
using com.alvirel.ee.transactiondefinition.config.xml.boot;
using com.alvirel.ee.transactiondefinition.config.xml.http.servlet;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.exceptionop;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using XPathExpressionConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.XPathExpressionConfig;

namespace com.alvirel.ee.transactiondefinition.config.xml.http.servlet
{
    /// <summary>
    /// Holds the element names of the servlet entry-point XML. The parser uses some of these
    /// constants but writes others, such as uri, port, host and servlet-rule, as literal strings
    /// with the same text, so renaming a tag means changing both places.
    /// </summary>
    internal class ServletEntryPointTagNames : TagNames
    {
        public const string SERVLET_ENTRY_POINTS = "servlet-entry-points";
        public const string SERVLET_RULE = "servlet-rule";
        public const string SERVLET_NAME = "servlet-name";
        public const string URI = "uri";
        public const string HTTP_METHOD = "http-method";
        public const string HOST_NAME = "host";
        public const string PORT = "port";
        public const string HEADERS = "headers";
        public const string HEADER = "header";
        public const string PARAMETERS = "parameters";
        public const string PARAMETER = "parameter";
        public const string COOKIES = "cookies";
        public const string COOKIE = "cookie";
        public const string PATH = "path";
        public const string URI_SCHEME = "uri-scheme";
        public const string FULL = "full";
        public const string LAST_N_SEGMENTS = "last-n-segments";
        public const string FIRST_N_SEGMENTS = "first-n-segments";
        public const string SEGMENT_LENGTH = "segment-length";
    }

    /// <summary>
    /// Each instance keeps one rule under construction in servletMatchRule. The protected virtual
    /// setters build it up in place, so a subclass can override them one at a time.
    /// </summary>
    internal class ServletMatchRuleParser : AMatchRuleParser, IMatchPointRuleParser
    {
        /// <summary>
        /// Every setter writes here. parseMatchRule replaces this with a new rule before parsing;
        /// calling parse directly skips that reset and writes into the rule returned by the
        /// previous call.
        /// </summary>
        protected internal ServletMatchRule servletMatchRule;
        public ServletMatchRuleParser()
        {
            // getMatchRule is virtual, so a subclass override runs here before the subclass
            // constructor body and cannot rely on anything that body sets.
            servletMatchRule = getMatchRule();
        }
        public virtual string getMatchRuleTagName()
        {
            return "servlet-rule";
        }
        public virtual IMatchPointRule parseMatchRule(Element matchRuleElement)
        {
            // A fresh rule per call keeps earlier results independent. parseCommon must come after
            // this assignment so the common fields land on the new rule.
            servletMatchRule = getMatchRule();
            AMatchRuleParser.parseCommon(matchRuleElement, servletMatchRule);
            return parse(matchRuleElement);
        }
        protected internal virtual ServletMatchRule getMatchRule()
        {
            return new ServletMatchRule();
        }
        /// <summary>
        /// Neither resets the rule nor applies parseCommon, so callers that need a complete,
        /// independent rule go through parseMatchRule.
        /// </summary>
        public virtual ServletMatchRule parse(Element servletMatchRuleElement)
        {
            setHTTPMethod(servletMatchRuleElement);
            setClassNameData(servletMatchRuleElement);
            setURI(servletMatchRuleElement);
            setServletNameData(servletMatchRuleElement);
            setPort(servletMatchRuleElement);
            setHost(servletMatchRuleElement);
            setParameters(servletMatchRuleElement);
            setHeaders(servletMatchRuleElement);
            setCookies(servletMatchRuleElement);
            setXPathConfiguration(servletMatchRuleElement);
            setXMLJavaBindingConfig(servletMatchRuleElement);
            setPOJOSplitConfig(servletMatchRuleElement);
            setRuleProperties(servletMatchRuleElement);
            return servletMatchRule;
        }
        protected internal virtual void setClassNameData(Element matchRuleElement)
        {
            // Only the first direct child with this name is read; later duplicates and deeper
            // descendants are ignored. The uri, servlet-name, port and host setters below follow
            // the same pattern.
            Element classNameColl = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, AMatchRuleParser.CLASS_NAME);
            if (classNameColl != null)
            {
                StringMatch className = ParserUtil.convertNode(classNameColl);
                servletMatchRule.setClassName(className);
            }
        }
        protected internal virtual void setURI(Element matchRuleElement)
        {
            Element uriColl = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, "uri");
            if (uriColl != null)
            {
                StringMatch uri = ParserUtil.convertNode(uriColl);
                servletMatchRule.setUri(uri);
            }
        }
        protected internal virtual void setServletNameData(Element matchRuleElement)
        {
            Element servletNameColl = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, "servlet-name");
            if (servletNameColl != null)
            {
                StringMatch servletName = ParserUtil.convertNode(servletNameColl);
                servletMatchRule.setServletName(servletName);
            }
        }
        protected internal virtual void setPort(Element matchRuleElement)
        {
            Element portColl = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, "port");
            if (portColl != null)
            {
                // The port is kept as a StringMatch like the other text fields and is not
                // converted to a number here.
                StringMatch port = ParserUtil.convertNode(portColl);
                servletMatchRule.setPort(port);
            }
        }
        protected internal virtual void setHost(Element matchRuleElement)
        {
            Element hostColl = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, "host");
            if (hostColl != null)
            {
                StringMatch host = ParserUtil.convertNode(hostColl);
                servletMatchRule.setHost(host);
            }
        }
        protected internal virtual void setParameters(Element matchRuleElement)
        {
            Element paramsColl = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, "parameters");
            // Entries are collected in a list first because getParameterData returns null for a
            // bad entry, so the final count is only known after the loop.
            IList<HTTPParameterMatchData> paramMatchDataList = new List<HTTPParameterMatchData>();
            if (paramsColl != null)
            {
                IList<Element> paramEleOfCollList = XMLParseUtility.getListOfDirectSiblingsUnderWithName(paramsColl, ServletEntryPointTagNames.PARAMETER);
                foreach (Element curParam in paramEleOfCollList)
                {
                    HTTPParameterMatchData paramMatch = getParameterData(curParam);
                    if (paramMatch != null)
                    {
                        paramMatchDataList.Add(paramMatch);
                    }
                }
            }
            // The parameters are assigned only when at least one entry parsed. A missing or empty
            // parameters element, or one whose entries all failed, leaves the property untouched
            // instead of setting an empty array. Example: with three parameter children where the
            // second fails, the result is an array of two, in document order.
            if (paramMatchDataList != null && paramMatchDataList.Count != 0)
            {
                servletMatchRule.setParameters(CollectionHelper.collectionToArray(paramMatchDataList, new HTTPParameterMatchData[paramMatchDataList.Count]));
            }
        }
        protected internal virtual void setHeaders(Element matchRuleElement)
        {
            Element headersColl = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, "headers");
            IList<HTTPParameterMatchData> headerMatchDataList = new List<HTTPParameterMatchData>();
            if (headersColl != null)
            {
                // Header entries share the parameter entry format and are parsed by
                // getParameterData, so each header is stored as an HTTPParameterMatchData.
                IList<Element> headerEleOfCollList = XMLParseUtility.getListOfDirectSiblingsUnderWithName(headersColl, ServletEntryPointTagNames.HEADER);
                foreach (Element curParam in headerEleOfCollList)
                {
                    HTTPParameterMatchData headerMatch = getParameterData(curParam);
                    if (headerMatch != null)
                    {
                        headerMatchDataList.Add(headerMatch);
                    }
                }
            }
            if (headerMatchDataList != null && headerMatchDataList.Count != 0)
            {
                servletMatchRule.setHeaders(CollectionHelper.collectionToArray(headerMatchDataList, new HTTPParameterMatchData[headerMatchDataList.Count]));
            }
        }
        protected internal virtual void setCookies(Element matchRuleElement)
        {
            // Uses the same collect-then-assign pattern as setParameters, but goes through
            // getCookieData so that each cookie can also carry a path.
            IList<CookieMatchData> cookieMatchData = new List<CookieMatchData>();
            Element cookiesColl = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, "cookies");
            if (cookiesColl != null)
            {
                IList<Element> curColl = XMLParseUtility.getListOfDirectSiblingsUnderWithName(cookiesColl, ServletEntryPointTagNames.COOKIE);
                foreach (Element curElem in curColl)
                {
                    CookieMatchData cookieMatch = getCookieData(curElem);
                    if (cookieMatch != null)
                    {
                        cookieMatchData.Add(cookieMatch);
                    }
                }
            }
            if (cookieMatchData != null && cookieMatchData.Count != 0)
            {
                servletMatchRule.setCookies(CollectionHelper.collectionToArray(cookieMatchData, new CookieMatchData[cookieMatchData.Count]));
            }
        }
        /// <summary>
        /// Reads the match-type attribute, a name child and an optional value child. Any
        /// ArgumentException raised along the way is printed and turned into a null result, which
        /// the callers treat as "skip this entry".
        /// </summary>
        protected internal virtual HTTPParameterMatchData getParameterData(Element paramElement)
        {
            HTTPParameterMatchData headerKeyMatch = new HTTPParameterMatchData();
            try
            {
                ParameterMatchType? parameterMatchType = ParameterMatchTypeHelper.getEnumValue(XMLParseUtility.getAttributeMapForElement(paramElement).get(AMatchRuleParser.MATCH_TYPE));
                headerKeyMatch.setMatchType(parameterMatchType);
                Element nameElem = XMLParseUtility.getFirstDirectChildUnderWithName(paramElement, AMatchRuleParser.NAME);
                headerKeyMatch.setName(ParserUtil.convertNode(nameElem));
                Element valueElem = XMLParseUtility.getFirstDirectChildUnderWithName(paramElement, AMatchRuleParser.VALUE);
                if (valueElem != null)
                {
                    headerKeyMatch.setValue(ParserUtil.convertNode(valueElem));
                }
                // This is reached only when every step above finished. A missing value element
                // still gives an entry, just without a value.
                return headerKeyMatch;
            }
            catch (System.ArgumentException e)
            {
                ExceptionOperations.printStackTrace(e);
            }
            return null;
        }
        /// <summary>
        /// Uses the same layout and failure handling as getParameterData, with the path child
        /// added.
        /// </summary>
        protected internal virtual CookieMatchData getCookieData(Element cookieElement)
        {
            CookieMatchData headerKeyMatch = new CookieMatchData();
            try
            {
                ParameterMatchType? parameterMatchType = ParameterMatchTypeHelper.getEnumValue(XMLParseUtility.getAttributeMapForElement(cookieElement).get(AMatchRuleParser.MATCH_TYPE));
                headerKeyMatch.setMatchType(parameterMatchType);
                Element nameElem = XMLParseUtility.getFirstDirectChildUnderWithName(cookieElement, AMatchRuleParser.NAME);
                headerKeyMatch.setName(ParserUtil.convertNode(nameElem));
                Element valueElem = XMLParseUtility.getFirstDirectChildUnderWithName(cookieElement, AMatchRuleParser.VALUE);
                if (valueElem != null)
                {
                    headerKeyMatch.setValue(ParserUtil.convertNode(valueElem));
                }
                // The optional path element is stored as the cookie path, separate from the value.
                Element pathElem = XMLParseUtility.getFirstDirectChildUnderWithName(cookieElement, "path");
                if (pathElem != null)
                {
                    headerKeyMatch.setPath(ParserUtil.convertNode(pathElem));
                }
                return headerKeyMatch;
            }
            catch (System.ArgumentException e)
            {
                ExceptionOperations.printStackTrace(e);
            }
            return null;
        }
        protected internal virtual void setHTTPMethod(Element matchRuleElement)
        {
            // Without an http-method element the rule's method stays unset. Text that EnumHelper
            // rejects with ArgumentException is printed and also leaves the method unset, so
            // parsing goes on.
            string method = XMLParseUtility.getTextForTagForElement(matchRuleElement, ServletEntryPointTagNames.HTTP_METHOD);
            if (method != null)
            {
                try
                {
                    servletMatchRule.setHttpMethod(EnumHelper.getEnum<HTTPMethod>(typeof(HTTPMethod), method));
                }
                catch (System.ArgumentException e)
                {
                    ExceptionOperations.printStackTrace(e);
                }
            }
        }

        protected internal virtual void setXPathConfiguration(Element matchRuleElement)
        {
            Element xpathConfigCollection = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, ServletEntryPointTagNames.X_PATH_CONFIG);
            if (xpathConfigCollection != null)
            {
                IList<Element> xpathExpressions = XMLParseUtility.getListOfDirectSiblingsUnderWithName(xpathConfigCollection, ServletEntryPointTagNames.X_PATH_EXPRESSION);
                IList<XPathExpressionConfig> expressionConfigList = new List<XPathExpressionConfig>();
                foreach (Element element in xpathExpressions)
                {
                    // Convert.ToBoolean accepts true or false in any letter case; any other
                    // non-null text throws FormatException. That exception is not caught, so it
                    // ends the whole parse. The value attribute is stored unchanged as the
                    // expression.
                    expressionConfigList.Add(new XPathExpressionConfig(System.Convert.ToBoolean(element.getAttribute(ServletEntryPointTagNames.OPTIONAL)), element.getAttribute(ServletEntryPointTagNames.VALUE)));
                }
                // Unlike the parameters, this array is assigned even when it is empty, so a config
                // element with no expressions gives a zero-length array rather than no value.
                servletMatchRule.setXpathExpressionConfig(CollectionHelper.collectionToArray(expressionConfigList, new XPathExpressionConfig[expressionConfigList.Count]));
            }
        }
        protected internal virtual void setXMLJavaBindingConfig(Element matchRuleElement)
        {
            Element xmlJavaBindingConfigCollection = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, ServletEntryPointTagNames.XML_JAVA_BINDING_CONFIG);
            if (xmlJavaBindingConfigCollection != null)
            {
                string bindingClassName = XMLParseUtility.getTextForTagForElement(xmlJavaBindingConfigCollection, ServletEntryPointTagNames.BINDING_CLASS_NAME);
                // The text of each getter tag is collected into the array passed to
                // XMLJavaBindingConfig.
                string[] classNameGetters = XMLParseUtility.getListofTextTagValuesForElement(xmlJavaBindingConfigCollection, ServletEntryPointTagNames.BINDING_CLASS_GETTER);
                servletMatchRule.setXmlJavaBindingConfig(new XMLJavaBindingConfig(bindingClassName, classNameGetters));
            }
        }

        protected internal virtual void setRuleProperties(Element matchRuleElement)
        {
            Element ruleProperties = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, ServletEntryPointTagNames.PROPERTIES);
            if (ruleProperties != null)
            {
                // The property elements are read into a map, which is then converted to name-value
                // pairs for the rule.
                ADMap<string, string> properties = XMLParseUtility.getPropertiesForElementAsMap(ruleProperties, ServletEntryPointTagNames.PROPERTY);
                servletMatchRule.setRuleProperties(com.alvirel.ee.controller.api.dto.NameValuePair.convertMap(properties));
            }
        }

        protected internal virtual void setPOJOSplitConfig(Element matchRuleElement)
        {
            Element genericMethodConfigEle = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, ServletEntryPointTagNames.GENERIC_METHOD_CONFIG);
            if (genericMethodConfigEle != null)
            {
                MethodTransactionSplitConfig methodSplitConfig = new MethodTransactionSplitConfig();

                // This class name is read from the generic method config element, not from the
                // rule element, so it is separate from the rule class name set by
                // setClassNameData.
                string className = XMLParseUtility.getTextForTagForElement(genericMethodConfigEle, CLASS_NAME);
                methodSplitConfig.setClassName(className);

                Element methodConfig = XMLParseUtility.getFirstDirectChildUnderWithName(genericMethodConfigEle, ServletEntryPointTagNames.METHOD_CONFIG);
                string methodName = XMLParseUtility.getTextForTagForElement(methodConfig, ServletEntryPointTagNames.NAME);
                methodSplitConfig.setMethodName(methodName);

                // The return-type attribute selects one of two modes. Example: return-type="false"
                // with a param index of 2 and a param length of 1 sets argument index 2 and
                // argument length 1. return-type="true" sets only the return-type flag and leaves
                // index and length unset.
                if (!System.Convert.ToBoolean(methodConfig.getAttribute(ServletEntryPointTagNames.RETURN_TYPE)))
                {
                    // Convert.ToInt32 turns null text into 0 and throws FormatException or
                    // OverflowException for non-numeric or out-of-range text; neither exception is
                    // caught.
                    int index = System.Convert.ToInt32(XMLParseUtility.getTextForTagForElement(methodConfig, PARAM_INDEX));
                    methodSplitConfig.setArgumentIndex(index);

                    methodSplitConfig.setArgumentLength(System.Convert.ToInt32(XMLParseUtility.getTextForTagForElement(methodConfig, PARAM_LENGTH)));
                }
                else
                {
                    methodSplitConfig.setReturnType(true);
                }

                string[] recursiveGetters = XMLParseUtility.getListofTextTagValuesForElement(methodConfig, ServletEntryPointTagNames.PARAM_GETTER);
                // The getters are stored only when at least one was found, so an empty list leaves
                // the recursive getter unset.
                if (recursiveGetters != null && recursiveGetters.Length != 0)
                {
                    methodSplitConfig.setRecursiveGetter(recursiveGetters);
                }

                servletMatchRule.setMethodSplitConfig(methodSplitConfig);
            }
        }
    }
}
