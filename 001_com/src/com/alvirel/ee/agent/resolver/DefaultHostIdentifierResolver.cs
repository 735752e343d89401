/*
 * Runs synchronously once through run() and keeps its answer in hostIdentifier, which
 * getUniqueHostIdentifier returns and resolutionSucceeded tests for null. The explicit id is read
 * first. Only when it is absent does the code decide on truncation, checking the system property
 * before the config files, and then pass that choice to
 * DefaultHostIdentifierResolverHelper.determineHostInfo.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.configuration.identity;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;
using com.alvirel.ee.util.xml;
using File = AlviRel.Utils.Wrappers.File;

namespace com.alvirel.ee.agent.resolver
{
	/// <summary>
	/// Resolves the unique host id: the unique-host-id env variable or system property wins;
	/// otherwise the host name, truncated when asked to by system property or config file.
	/// </summary>
	public class DefaultHostIdentifierResolver : ADefaultResolver, IHostIdentifierResolver
	{
		private readonly string[] configFilePath;

		/// <summary>
		/// Null until run() sets it, so reading it before run gives null and resolutionSucceeded
		/// returns false.
		/// </summary>
		private string hostIdentifier;

		public DefaultHostIdentifierResolver(ILogger logger, string[] configFilePath) : base(logger)
		{
			this.configFilePath = configFilePath;
		}

		public virtual string getUniqueHostIdentifier()
		{
			return hostIdentifier;
		}

		public override string getName()
		{
			return "Default Host Identifier Resolver";
		}

		public override bool resolveAsync()
		{
			return false;
		}

		public override bool resolutionSucceeded()
		{
			return hostIdentifier != null;
		}

		public override void run()
		{
			logger.Debug($"{getName()} is running");
			string uniqueHostId = getProperty(ALVIREL_AGENT_UNIQUE_HOST_ID_ENV_VAR, ALVIREL_AGENT_UNIQUE_HOST_ID_SYS_PROP, "unique host id");
			if (uniqueHostId != null)
			{
				hostIdentifier = uniqueHostId;
				// Returning here skips the host name lookup and also the finishing debug message.
				return;
			}
			bool useSimpleHostname = SystemUtils.getPropertyAsBool(ALVIREL_AGENT_USE_SIMPLE_HOSTNAME_SYS_PROP);
			hostIdentifier = DefaultHostIdentifierResolverHelper.determineHostInfo(logger, getName(), getConfig(useSimpleHostname));
			logger.Debug($"{getName()} finished running");
		}

		/// <summary>
		/// The first config file whose use-simple-hostname is "true" asks for truncation.
		/// </summary>
		private TruncateHostname getConfig(bool useSimpleHostname)
		{
			// The system property set to true skips reading any config file.
			if (useSimpleHostname)
			{
				return new TruncateHostname();
			}
			if (configFilePath != null)
			{
				foreach (string path in configFilePath)
				{
					// Null or missing paths are skipped, and a file that does not ask for
					// truncation lets the next path decide.
					if (path != null && new File(path).exists())
					{
						TruncateHostname config = processConfigFile(path);
						if (config != null)
						{
							return config;
						}
					}
				}
			}
			return null;
		}

		private TruncateHostname processConfigFile(string configFile)
		{
			try
			{
				string value = XMLParseUtility.getTextForTagForElement(XMLParseUtility.getXmlDocumentFromFile(new File(configFile)).getDocumentElement(), TagNames.USE_SIMPLE_HOSTNAME);
				if (!StringOperations.isEmpty(value))
				{
					// Lower-casing makes "TRUE" or "True" count as "true".
					value = value.ToLower();
					if (value.Equals("true"))
					{
						return new TruncateHostname();
					}
					// Any other value, for example "yes", is logged and treated as not asking for
					// truncation.
					if (!value.Equals("false"))
					{
						logger.Info($"Found value of {TagNames.USE_SIMPLE_HOSTNAME} -- {value} --.  Currently only true or false is supported. This value will be ignored");
					}
				}
			}
			catch (Exception e)
			{
				// A file that cannot be read or parsed is logged and treated like one that does
				// not ask, so the search goes on to the next path.
				logger.Error(e, $"{getName()} could not read {configFile}");
			}
			return null;
		}

		/// <summary>
		/// A marker with no state: only whether getConfig returns an instance or null carries
		/// meaning.
		/// </summary>
		protected internal class TruncateHostname
		{
			protected internal TruncateHostname()
			{
			}
		}
	}
}
