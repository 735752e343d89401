/*
 * Resolves a host identifier once, synchronously, inside run. A string returned by getProperty for
 * the unique-host-id keys is used as is. Otherwise a TruncateHostname setting is chosen, first
 * from the simple-hostname system property and then from the first listed config file that sets
 * one, and ow.t builds the identifier from it. getUniqueHostIdentifier returns null until run
 * stores a value, and resolutionSucceeded reports exactly that.
 */
using System;
using System.IO;

using AlviRel.Coordinator.Instrumentors;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles;
using com.alvirel.ee.agent.appagent.services.objectmonitor.memory;
using com.alvirel.ee.agent.configuration.identity;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.logging;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.agent.resolver
{
	public class DefaultHostIdentifierResolver : ADefaultResolver, IHostIdentifierResolver
	{
		public DefaultHostIdentifierResolver(vr logger, string[] configFilePath) : base(logger)
		{
			this.configFilePath = configFilePath;
		}

		public virtual string getUniqueHostIdentifier()
		{
			return hostIdentifier;
		}

		public override string getName() { return "DefaultHostIdentifierResolver"; }

		public override bool resolveAsync() { return false; }

		public override void cleanUpAfterRun() { }

		public override void run()
		{
			logger.debug(getName() + "-- run");
			object uniqueHostID = this.getProperty(AgentSystemProperties.ALVIREL_AGENT_UNIQUE_HOST_ID_ENV_VAR, AgentSystemProperties.ALVIREL_AGENT_UNIQUE_HOST_ID_SYS_PROP, "unknown-host-identifier");
			// Only a string result ends resolution here; any other result falls through to the
			// truncation path.
			if (uniqueHostID is string)
			{
				this.hostIdentifier = (string) uniqueHostID;
				return;
			}
			bool useSimpleHostname = Convert.ToBoolean(dd.oo(AgentSystemProperties.ALVIREL_AGENT_USE_SIMPLE_HOSTNAME_SYS_PROP));
			// A null config, meaning no truncation was chosen, is still passed on to ow.t.
			object config = this.getConfig(useSimpleHostname);
			this.hostIdentifier = ow.t(logger, this.getName(), config as TruncateHostname);
			logger.debug(this.getName() + "-- run - complete");
		}

		public override bool resolutionSucceeded() { return (hostIdentifier != null); }

		public override void cancelResolution()
		{
		}

		private TruncateHostname processConfigFile(string configFile)
		{
			object o = null;
			try
			{
				// A parse failure is logged and leaves o null, so the method returns null rather
				// than throwing.
				o = vv.d(configFile, ty.j(null, 8, 4, 1277671690), logger);
			}
			catch (Exception ex)
			{
				logger.error(AzureQueueEntryInstrumentor.o(3, 1185801031, 1, typeof(GenerateCustomBackendResolverCacheableName)), ex);
			}
			if (o is uv)
			{
				object documentElement = ((uv) o).gg();
				string configValue = vv.e((ut) documentElement, TagNames.USE_SIMPLE_HOSTNAME);
				// The value is lowercased first, so matching ignores case; anything other than
				// true or false is logged and treated like false.
				if (!ox.bw(configValue))
				{
					configValue = ((string) configValue).ToLower();
					if (((string)configValue).Equals("true"))
					{
						return new TruncateHostname();
					}
					if (((string)configValue).Equals("false"))
					{
						return null;
					}
					logger.info(string.Format("Found value of {0} -- {1} --.  Currently only true or false is supported. This value will be ignored", TagNames.USE_SIMPLE_HOSTNAME, (string) configValue));
				}
				return null;
			}
			return null;
		}

		private TruncateHostname getConfig(bool useSimpleHostname)
		{
			if (useSimpleHostname)
			{
				return new TruncateHostname();
			}
			if (configFilePath != null)
			{
				// Paths are tried in array order, skipping null entries and paths that are neither
				// a file nor a directory; the first file that yields a setting wins.
				foreach (string aConfigFile in configFilePath)
				{
					if (aConfigFile != null && (Directory.Exists(aConfigFile) || File.Exists(aConfigFile)))
					{
						TruncateHostname javaConfig = processConfigFile(aConfigFile);
						if (javaConfig != null)
							return javaConfig;
					}
				}
			}
			return null;
		}

		private readonly string[] configFilePath;

		private string hostIdentifier;

		/// <summary>
		/// Works in one of two modes: drop a count of trailing separator-delimited parts, or, when
		/// built by the parameterless constructor, keep element 0 of what oo.i returns.
		/// </summary>
		protected internal class TruncateHostname
		{
			protected internal TruncateHostname(int truncateDomains)
			{
				fields = truncateDomains;
				removeLastDot = fields > 0;
			}

			protected internal TruncateHostname()
			{
				removeLastDot = true;
				fields = 0;
			}

			public virtual string doTruncation(string hostname, vr logger) {
				string truncated = hostname;
				// Strings that match ipAddressPattern or contain a colon are returned unchanged
				// and never shortened.
				if (this.containsValidIPString(hostname))
				{
					return hostname;
				}
				if (this.containsPort(hostname))
				{
					return hostname;
				}
				if (fields > 0)
				{
					int endIndex = hostname.Length;
					// Each pass moves endIndex back to the previous separator; with length 10,
					// separators at 3 and 7 and fields 2, the search from 9 finds 7, the search
					// from 6 finds 3, and the result is Substring(0, 3). If there are fewer
					// separators than fields, the loop stops early.
					for (int remaining = fields; remaining > 0; remaining--)
					{
						int dotIndex = hostname.LastIndexOf(CustomExitPointDefinition.k(3L, 5, 543353617), endIndex - 1);
						if (dotIndex < 0)
						{
							break;
						}
						endIndex = dotIndex;
					}
					truncated = hostname.Substring(0, endIndex);
				}
				else if (removeLastDot)
				{
					truncated = oo.i(hostname, ha.p(6L, 6, 1859172695))[0];
				}
				logger.info(string.Format("Truncated host name original [{0}] truncated [{1}]", hostname, truncated));
				return truncated;
			}

			private bool containsPort(string s)
			{
				return s.IndexOf(':') >= 0;
			}

			private bool containsValidIPString(string s)
			{
				return ipAddressPattern.oo(s).aa();
			}

			private int fields;

			private bool removeLastDot;

			private static readonly oo.bt ipAddressPattern = oo.bt.os(CustomExitPointDefinition.k(6L, 0, 543346571));
		}
	}
}
