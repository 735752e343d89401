/*
 * Serializes a servlet match rule into XML, adding child elements under a supplied rule element
 * and writing only the rule parts that are non-null. addMatchRuleDetail casts the rule and visits
 * its fields in a fixed order, so that order decides the order of the children. It passes
 * parameters, headers and cookies to three virtual helpers, which build detached container
 * elements that it then appends. Main builds a sample rule with a method split config and writes
 * it to XML. It then parses that XML back with ServletMatchRuleParser, writes it again, and prints
 * whether the two serialized strings are equal.
 */
using System;
using AlviRel.Common;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.transactiondefinition.config.xml.http.servlet
{
    internal class ServletMatchRuleGenerator : AMatchRuleGenerator
    {
        public ServletMatchRuleGenerator()
        {
        }

        public override string getMatchRuleTagName()
        {
            return "servlet-rule";
        }

        /// <summary>
        /// The cast below throws InvalidCastException for any rule that is not a ServletMatchRule.
        /// Each section is guarded by a null check, so an unset field produces no element at all.
        /// The same element that was passed in is returned after it has been filled.
        /// </summary>
        public override Element addMatchRuleDetail(XMLWriter writer, Element servletRuleElement, IMatchPointRule rule)
        {
            ServletMatchRule matchRule = (ServletMatchRule) rule;

            if (matchRule.getClassName() != null)
            {
                writer.addTextNode(servletRuleElement, CLASS_NAME, ParserUtil.getAttributesFor(matchRule.getClassName()));
            }

            if (matchRule.getServletName() != null)
            {
                writer.addTextNode(servletRuleElement, "servlet-name", ParserUtil.getAttributesFor(matchRule.getServletName()));
            }

            if (matchRule.getUri() != null)
            {
                writer.addTextNode(servletRuleElement, "uri", ParserUtil.getAttributesFor(matchRule.getUri()));
            }

            if (matchRule.getHost() != null)
            {
                writer.addTextNode(servletRuleElement, "host", ParserUtil.getAttributesFor(matchRule.getHost()));
            }
            if (matchRule.getPort() != null)
            {
                writer.addTextNode(servletRuleElement, "port", ParserUtil.getAttributesFor(matchRule.getPort()));
            }
            // The HTTP method is nullable, so .Value is read only inside this check. Both its
            // integer value and the nullable itself are passed to EnumHelper.getName.
            if (matchRule.getHttpMethod() != null)
            {
                writer.addTextNode(servletRuleElement, "http-method", EnumHelper.getName<HTTPMethod>((int) matchRule.getHttpMethod().Value, matchRule.getHttpMethod()));
            }
            // The helper returns an element that the writer created but did not attach, so it must
            // be appended here. A non-null but empty array still yields an empty "parameters"
            // element.
            if (matchRule.getParameters() != null)
            {
                Element parameters = getParametersElement(matchRule.getParameters(), writer);
                servletRuleElement.appendChild(parameters);
            }
            if (matchRule.getHeaders() != null)
            {
                Element headers = getHeadersElement(matchRule.getHeaders(), writer);
                servletRuleElement.appendChild(headers);
            }
            if (matchRule.getCookies() != null)
            {
                Element cookies = getCookiesElement(matchRule.getCookies(), writer);
                servletRuleElement.appendChild(cookies);
            }

            // Each name/value pair becomes one PROPERTY node whose attributes come from a fresh
            // map holding NAME and VALUE. An empty list leaves an empty PROPERTIES container.
            if (matchRule.getRuleProperties() != null)
            {
                Element properties = writer.createElement(PROPERTIES);
                servletRuleElement.appendChild(properties);
                foreach (NameValuePair nvPair in matchRule.getRuleProperties())
                {
                    ADMap<string, string> attributes = new ADHashMap<string, string>();
                    attributes.put(NAME, nvPair.getName());
                    attributes.put(VALUE, nvPair.getValue());
                    writer.addTextNode(properties, PROPERTY, attributes);
                }
            }
            if (matchRule.getXpathExpressionConfig() != null)
            {
                Element xpaths = writer.createElement(X_PATH_CONFIG);
                servletRuleElement.appendChild(xpaths);
                foreach (XPathExpressionConfig xpEx in matchRule.getXpathExpressionConfig())
                {
                    ADMap<string, string> attributes = new ADHashMap<string, string>();
                    attributes.put(VALUE, xpEx.getExpression());
                    // Convert.ToString on a bool gives "True" or "False", so the optional flag is
                    // written in that capitalized form.
                    attributes.put(OPTIONAL, Convert.ToString(xpEx.isOptional()));
                    writer.addTextNode(xpaths, X_PATH_EXPRESSION, attributes);
                }
            }

            // The binding class name is written first, followed by one getter node for each
            // chained getter, in list order. The getter list is iterated without its own null
            // check.
            if (matchRule.getXmlJavaBindingConfig() != null)
            {
                Element xmlJavaBindingConfig = writer.createElement(XML_JAVA_BINDING_CONFIG);
                servletRuleElement.appendChild(xmlJavaBindingConfig);
                writer.addTextNode(xmlJavaBindingConfig, BINDING_CLASS_NAME, matchRule.getXmlJavaBindingConfig().getBindingClassName());
                foreach (string chainedGetterMethod in matchRule.getXmlJavaBindingConfig().getChainedGetter())
                {
                    writer.addTextNode(xmlJavaBindingConfig, BINDING_CLASS_GETTER, chainedGetterMethod);
                }
            }

            // Builds a GENERIC_METHOD_CONFIG element that holds the class name, plus a nested
            // METHOD_CONFIG element that holds the method name and how the method is split.
            if (matchRule.getMethodSplitConfig() != null)
            {
                Element methodSplitConfig = writer.createElement(GENERIC_METHOD_CONFIG);
                servletRuleElement.appendChild(methodSplitConfig);
                writer.addTextNode(methodSplitConfig, CLASS_NAME, matchRule.getMethodSplitConfig().getClassName());
                Element methodElement = writer.createElement(METHOD_CONFIG);
                methodSplitConfig.appendChild(methodElement);
                writer.addTextNode(methodElement, NAME, matchRule.getMethodSplitConfig().getMethodName());
                // When the return type is used, only a RETURN_TYPE attribute with the value "True"
                // is added. Otherwise the argument length and index are written as text. For
                // example, the values set in Main, length 5 and index 2, are written as "5" and
                // "2".
                if (matchRule.getMethodSplitConfig().isReturnType())
                {
                    methodElement.setAttribute(RETURN_TYPE, true.ToString());
                }
                else
                {
                    writer.addTextNode(methodElement, NAME, matchRule.getMethodSplitConfig().getMethodName());
                    writer.addTextNode(methodElement, PARAM_LENGTH, Convert.ToString(matchRule.getMethodSplitConfig().getArgumentLength()));
                    writer.addTextNode(methodElement, PARAM_INDEX, Convert.ToString(matchRule.getMethodSplitConfig().getArgumentIndex()));
                }
                // Recursive getters are optional. When present, they are appended to the method
                // element after its other children and keep their array order.
                string[] recursiveGetter = matchRule.getMethodSplitConfig().getRecursiveGetter();
                if (recursiveGetter != null)
                {
                    foreach (string getter in recursiveGetter)
                    {
                        writer.addTextNode(methodElement, PARAM_GETTER, getter);
                    }
                }
            }
            return servletRuleElement;
        }

        /// <summary>
        /// Emits one "parameter" element per entry. The match type is written as an attribute
        /// through ParameterMatchTypeHelper and the name is always written. The value node is
        /// written only when the value is non-null, so name-only matches carry no value. The method
        /// is virtual so a subclass can change this layout.
        /// </summary>
        protected internal virtual Element getParametersElement(HTTPParameterMatchData[] paramMatchData, XMLWriter writer)
        {
            Element parameters = writer.createElement("parameters");
            foreach (HTTPParameterMatchData entry in paramMatchData)
            {
                Element param = writer.createElement("parameter");
                param.setAttribute(MATCH_TYPE, ParameterMatchTypeHelper.getStringValue(entry.getMatchType()));
                writer.addTextNode(param, NAME, ParserUtil.getAttributesFor(entry.getName()));
                if (entry.getValue() != null)
                {
                    writer.addTextNode(param, VALUE, ParserUtil.getAttributesFor(entry.getValue()));
                }
                parameters.appendChild(param);
            }
            return parameters;
        }

        /// <summary>
        /// Has the same shape as getParametersElement but uses "headers" and "header" tags, and it
        /// is also fed HTTPParameterMatchData entries.
        /// </summary>
        protected internal virtual Element getHeadersElement(HTTPParameterMatchData[] paramMatchData, XMLWriter writer)
        {
            Element headers = writer.createElement("headers");
            foreach (HTTPParameterMatchData entry in paramMatchData)
            {
                Element header = writer.createElement("header");
                header.setAttribute(MATCH_TYPE, ParameterMatchTypeHelper.getStringValue(entry.getMatchType()));
                writer.addTextNode(header, NAME, ParserUtil.getAttributesFor(entry.getName()));
                if (entry.getValue() != null)
                {
                    writer.addTextNode(header, VALUE, ParserUtil.getAttributesFor(entry.getValue()));
                }
                headers.appendChild(header);
            }
            return headers;
        }

        /// <summary>
        /// Follows the same pattern as parameters and headers, with an optional "path" node that is
        /// added after the value only when the cookie's path is non-null.
        /// </summary>
        protected internal virtual Element getCookiesElement(CookieMatchData[] cookieMatchData, XMLWriter writer)
        {
            Element cookies = writer.createElement("cookies");
            foreach (CookieMatchData entry in cookieMatchData)
            {
                Element cookie = writer.createElement("cookie");
                cookie.setAttribute(MATCH_TYPE, ParameterMatchTypeHelper.getStringValue(entry.getMatchType()));
                writer.addTextNode(cookie, NAME, ParserUtil.getAttributesFor(entry.getName()));
                if (entry.getValue() != null)
                {
                    writer.addTextNode(cookie, VALUE, ParserUtil.getAttributesFor(entry.getValue()));
                }
                if (entry.getPath() != null)
                {
                    writer.addTextNode(cookie, "path", ParserUtil.getAttributesFor(entry.getPath()));
                }
                cookies.appendChild(cookie);
            }
            return cookies;
        }

        /// <summary>
        /// A round-trip check that serializes a rule, parses the output, serializes the result
        /// again and compares the two texts.
        /// </summary>
        private static void Main(string[] args)
        {
            ServletMatchRule rule = new ServletMatchRule();
            MethodTransactionSplitConfig methodTransactionSplitConfig = new MethodTransactionSplitConfig();
            methodTransactionSplitConfig.setClassName("com.foo.ClassName");
            methodTransactionSplitConfig.setMethodName("methodName");
            methodTransactionSplitConfig.setArgumentIndex(2);
            methodTransactionSplitConfig.setArgumentLength(5);
            methodTransactionSplitConfig.setRecursiveGetter(new string[] { "getabcd", "getbce" });
            rule.setMethodSplitConfig(methodTransactionSplitConfig);

            // toXML is not defined in this class. It is reached through the base type and produces
            // the complete rule element from this generator.
            Element xmlOut = new ServletMatchRuleGenerator().toXML(rule);
            AgentOutput.WriteLine("Reprs ->" + XMLWriter.safeGetStringRepresentationForElement(xmlOut));
            // The parser rebuilds a rule from the generated element. The cast assumes that it
            // returns a ServletMatchRule.
            ServletMatchRule rule1 = (ServletMatchRule) new ServletMatchRuleParser().parseMatchRule(xmlOut);
            Element xmlOut1 = new ServletMatchRuleGenerator().toXML(rule1);
            AgentOutput.WriteLine("Reprs1 ->" + XMLWriter.safeGetStringRepresentationForElement(xmlOut1));
            // Prints True only when the second serialization matches the first exactly, meaning
            // the method split config survived the write, parse and write sequence unchanged.
            AgentOutput.WriteLine("Equals ->" + XMLWriter.safeGetStringRepresentationForElement(xmlOut).Equals(XMLWriter.safeGetStringRepresentationForElement(xmlOut1)).ToString());
        }
    }
}
