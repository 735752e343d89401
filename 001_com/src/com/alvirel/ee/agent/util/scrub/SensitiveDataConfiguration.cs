/*
 * Keeps the URL, data and message scrubbing filters in step with three string-valued node
 * properties. The constructor registers the instance with the config manager, which then calls the
 * NodeProperty-annotated methods with new values. Each of those methods skips an unchanged string;
 * otherwise it wraps the XML in a root tag, runs the matching parser and swaps in a freshly built
 * list. Readers get the lists through the getters, and because the fields are volatile and each
 * list is replaced whole, a reader sees either the old list or the new one, never one still being
 * filled.
 */
using AlviRel.Log;
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.xml;

namespace com.alvirel.ee.agent.util.scrub
{
    [NodePropertyListener(id = "SensitiveDataConfiguration")]
	public class SensitiveDataConfiguration
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.SensitiveDataConfiguration");

		private const string SENSITIVE_URL_FILTERS = "sensitive-url-filters";
		private const string SENSITIVE_DATA_FILTERS = "sensitive-data-filters";
		private const string SENSITIVE_MESSAGE_FILTERS = "sensitive-message-filters";

		private volatile IList<SensitiveURLConfig> nodePropertyUrlFilters = new List<SensitiveURLConfig>();
		private volatile IList<SensitiveDataConfig> nodePropertyDataFilters = new List<SensitiveDataConfig>();
		private volatile IList<SensitiveMessageConfig> nodePropertyMessageFilters = new List<SensitiveMessageConfig>();

		/// <summary>
		/// These hold the last raw property strings and are used only to detect unchanged values;
		/// they start empty to match the empty defaults.
		/// </summary>
		private string urlFiltersString = "";
		private string dataFiltersString = "";
		private string messageFiltersString = "";

		public SensitiveDataConfiguration(IConfigManager configManager)
		{
			configManager.registerConfigPropertyChangeListener((object)this);
		}

		public virtual IList<SensitiveURLConfig> getNodePropertyUrlFilters()
		{
			return nodePropertyUrlFilters;
		}

		public virtual IList<SensitiveDataConfig> getNodePropertyDataFilters()
		{
			return nodePropertyDataFilters;
		}

		public virtual IList<SensitiveMessageConfig> getNodePropertyMessageFilters()
		{
			return nodePropertyMessageFilters;
		}

        [NodeProperty(key = SENSITIVE_URL_FILTERS, defaultValue="", description = "Provides sensitive url filters")]
		public virtual void changeUrlFiltersProperty(string newPropertyValue)
		{
			// Delivering the same string again does nothing, so the parser runs only on a real
			// change, judged by StringOperations.eqOrNull.
			if (!StringOperations.eqOrNull(urlFiltersString, newPropertyValue))
			{
				IList<SensitiveURLConfig> newUrlFilters = new List<SensitiveURLConfig>();
				// An empty value clears the filters by falling through with the empty list created
				// above.
				if (StringOperations.isEmpty(newPropertyValue))
				{
					urlFiltersString = "";
					logger.Info($"Setting {SENSITIVE_URL_FILTERS} to Empty");
				}
				else
				{
					try
					{
						// The string is stored before parsing, so if parsing throws, the catch
						// leaves newUrlFilters empty and the previous filters are still replaced
						// by that empty list.
						urlFiltersString = newPropertyValue;
						newUrlFilters = SensitiveURLConfigParser.parse(XMLParseUtility.getXmlDocumentFromString(addParentTagToXmlString(newPropertyValue)).getDocumentElement());
						logger.Info($"Setting {SENSITIVE_URL_FILTERS} to {urlFiltersString}");
					}
					catch (Exception e)
					{
						logger.Warn(e, "Unable to parse the sensitive url filters");
					}
				}
				nodePropertyUrlFilters = newUrlFilters;
			}
		}
			
        [NodeProperty(key = SENSITIVE_DATA_FILTERS, defaultValue = "", description = "Provides sensitive data filters")]
		public virtual void changeDataFiltersProperty(string newPropertyValue)
		{
			// This follows the same steps as changeUrlFiltersProperty, using
			// SensitiveDataConfigParser.
			if (!StringOperations.eqOrNull(dataFiltersString, newPropertyValue))
			{
				IList<SensitiveDataConfig> newDataFilters = new List<SensitiveDataConfig>();
				if (StringOperations.isEmpty(newPropertyValue))
				{
					dataFiltersString = "";
					logger.Info($"Setting {SENSITIVE_DATA_FILTERS} to Empty");
				}
				else
				{
					try
					{
						dataFiltersString = newPropertyValue;
						// Any failure, including an ArgumentException from
						// SensitiveDataConfigParser for a bad applies-to value, leaves no data
						// filters at all.
						newDataFilters = SensitiveDataConfigParser.parse(XMLParseUtility.getXmlDocumentFromString(addParentTagToXmlString(newPropertyValue)).getDocumentElement());
						logger.Info($"Setting {SENSITIVE_DATA_FILTERS} to {dataFiltersString}");
					}
					catch (Exception e)
					{
						logger.Warn(e, "Unable to parse the sensitive data filters");
					}
				}
				nodePropertyDataFilters = newDataFilters;
			}
		}

        [NodeProperty(key = SENSITIVE_MESSAGE_FILTERS, defaultValue = "", description = "Provides sensitive message filters")]
		public virtual void changeMessageFiltersProperty(string newPropertyValue)
		{
			// This uses the same change check, clearing and failure handling as the URL and data
			// methods, with SensitiveMessageConfigParser.
			if (!StringOperations.eqOrNull(messageFiltersString, newPropertyValue))
			{
				IList<SensitiveMessageConfig> newMessageFilters = new List<SensitiveMessageConfig>();
				if (StringOperations.isEmpty(newPropertyValue))
				{
					messageFiltersString = "";
					logger.Info($"Setting {SENSITIVE_MESSAGE_FILTERS} to Empty");
				}
				else
				{
					try
					{
						messageFiltersString = newPropertyValue;
						newMessageFilters = SensitiveMessageConfigParser.parse(XMLParseUtility.getXmlDocumentFromString(addParentTagToXmlString(newPropertyValue)).getDocumentElement());
						logger.Info($"Setting {SENSITIVE_MESSAGE_FILTERS} to {messageFiltersString}");
					}
					catch (Exception e)
					{
						logger.Warn(e, "Unable to parse the sensitive message filters");
					}
				}
				nodePropertyMessageFilters = newMessageFilters;
			}
		}

		/// <summary>
		/// Wrapping lets several sibling elements form one well-formed document:
		/// "&lt;sensitive-data-filters&gt;…&lt;/sensitive-data-filters&gt;" becomes "&lt;root&gt;
		/// &lt;sensitive-data-filters&gt;…&lt;/sensitive-data-filters&gt; &lt;/root&gt;", and
		/// SensitiveDataConfigParser then finds its element as a direct child of root.
		/// </summary>
		private string addParentTagToXmlString(string filtersString)
		{
			return "<root> " + filtersString + " </root>";
		}

	}
}
