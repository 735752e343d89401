/*
 * Collects every criterion a servlet request can be matched on: HTTP method, servlet class and
 * name, URI, host and port patterns, plus arrays of parameter, cookie and header conditions, XPath
 * and XML binding settings, a method split setting and free-form rule properties. All members are
 * plain getters and setters with no validation, so any field may be null. ToString is the only
 * logic, flattening the rule and its nested match data into one diagnostic string.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet
{
	using System;
	using System.Text;

    public class ServletMatchRule : IMatchPointRule
	{

		private const long serialVersionUID = 1L;

		private Nullable<HTTPMethod> httpMethod;
		private StringMatch className;
		private StringMatch servletName;
		private StringMatch uri;
		private StringMatch host;
		private StringMatch port;
		/// <summary>
		/// Parameter conditions; each element is an HTTPParameterMatchData, the same type used for
		/// headers below.
		/// </summary>
		private HTTPParameterMatchData[] parameters;
		private CookieMatchData[] cookies;
		private XPathExpressionConfig[] xpathExpressionConfig;
		private XMLJavaBindingConfig xmlJavaBindingConfig;
		private MethodTransactionSplitConfig methodSplitConfig;
		/// <summary>
		/// Name/value pairs; ToString turns them into a map through
		/// NameValuePair.convertNameValuePairsToMap before printing.
		/// </summary>
		private NameValuePair[] ruleProperties;
		/// <summary>
		/// Headers share the parameter match type, so a header condition carries a match type, name
		/// and value in the same way.
		/// </summary>
		private HTTPParameterMatchData[] headers;

		public ServletMatchRule()
		{
		}

		public virtual Nullable<HTTPMethod> getHttpMethod()
		{
			return httpMethod;
		}
		public virtual void setHttpMethod(Nullable<HTTPMethod> httpMethod)
		{
			this.httpMethod = httpMethod;
		}
		public virtual StringMatch getClassName()
		{
			return className;
		}
		public virtual void setClassName(StringMatch className)
		{
			this.className = className;
		}
		public virtual StringMatch getServletName()
		{
			return servletName;
		}
		public virtual void setServletName(StringMatch servletName)
		{
			this.servletName = servletName;
		}
		public virtual StringMatch getUri()
		{
			return uri;
		}
		public virtual void setUri(StringMatch uri)
		{
			this.uri = uri;
		}
		public virtual StringMatch getHost()
		{
			return host;
		}
		public virtual void setHost(StringMatch host)
		{
			this.host = host;
		}
		public virtual StringMatch getPort()
		{
			return port;
		}
		public virtual void setPort(StringMatch port)
		{
			this.port = port;
		}
		public virtual HTTPParameterMatchData[] getParameters()
		{
			return parameters;
		}
		public virtual void setParameters(HTTPParameterMatchData[] parameters)
		{
			this.parameters = parameters;
		}
		public virtual CookieMatchData[] getCookies()
		{
			return cookies;
		}
		public virtual void setCookies(CookieMatchData[] cookies)
		{
			this.cookies = cookies;
		}
		public virtual XPathExpressionConfig[] getXpathExpressionConfig()
		{
			return xpathExpressionConfig;
		}
		public virtual void setXpathExpressionConfig(XPathExpressionConfig[] xpathExpressionConfig)
		{
			this.xpathExpressionConfig = xpathExpressionConfig;
		}
		public virtual XMLJavaBindingConfig getXmlJavaBindingConfig()
		{
			return xmlJavaBindingConfig;
		}
		public virtual void setXmlJavaBindingConfig(XMLJavaBindingConfig xmlJavaBindingConfig)
		{
			this.xmlJavaBindingConfig = xmlJavaBindingConfig;
		}
		public virtual MethodTransactionSplitConfig getMethodSplitConfig()
		{
			return methodSplitConfig;
		}
		public virtual void setMethodSplitConfig(MethodTransactionSplitConfig methodSplitConfig)
		{
			this.methodSplitConfig = methodSplitConfig;
		}
		public virtual NameValuePair[] getRuleProperties()
		{
			return ruleProperties;
		}
		public virtual void setRuleProperties(NameValuePair[] ruleProperties)
		{
			this.ruleProperties = ruleProperties;
		}
		public virtual HTTPParameterMatchData[] getHeaders()
		{
			return headers;
		}
		public virtual void setHeaders(HTTPParameterMatchData[] headers)
		{
			this.headers = headers;
		}

		/// <summary>
		/// Sections are appended with no separator, so with all fields null the result begins
		/// "Servlet RuleHTTP Method []Servlet Class Name []" and ends with "Port []"; a null value
		/// appends nothing inside its brackets.
		/// </summary>
		public override string ToString()
		{
			StringBuilder buf = new StringBuilder();
			buf.Append("Servlet Rule");
			buf.Append("HTTP Method [").Append(getHttpMethod()).Append("]");
			buf.Append("Servlet Class Name [").Append(getClassName()).Append("]");
			buf.Append("Servlet Name [").Append(getServletName()).Append("]");
			buf.Append("URI [").Append(getUri()).Append("]");
			buf.Append("Host [").Append(getHost()).Append("]");
			buf.Append("Port [").Append(getPort()).Append("]");


			// Each array section is skipped entirely when null; an empty array also adds nothing,
			// while every element adds its own bracketed entry using the element's ToString.
			if (getParameters() != null)
			{
				foreach (HTTPParameterMatchData parameter in getParameters())
				{
					buf.Append("Parameter [").Append(parameter).Append("]");
				}
			}

			if (getCookies() != null)
			{
				foreach (CookieMatchData cookie in getCookies())
				{
					buf.Append("Cookies [").Append(cookie).Append("]");
				}
			}

			if (getHeaders() != null)
			{
				foreach (HTTPParameterMatchData header in getHeaders())
				{
					buf.Append("Header [").Append(header).Append("]");
				}
			}

			// Reads the field directly rather than through getRuleProperties, which returns the
			// same field; the XPath, XML binding and method split settings are never printed.
			if (ruleProperties != null)
			{
				buf.Append("Rule Properties [").Append(NameValuePair.convertNameValuePairsToMap(ruleProperties)).Append("]");
			}

			return buf.ToString();
		}
	}
}
