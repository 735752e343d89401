/*
 * Base for resolvers that read settings from environment variables or system properties, building
 * on the constant names from AgentSystemProperties. cleanUpAfterRun and cancelResolution do
 * nothing unless overridden. getProperty looks up one setting, logs where it was found, and masks
 * the account access key and keystore password in that log line.
 */
using System;
using com.alvirel.ee.util.csspecific.threads;
using AlviRel.Log;
using com.alvirel.ee.util.system;

namespace com.alvirel.ee.agent.resolver {
	public abstract class ADefaultResolver : AgentSystemProperties, IResolver, IAgentRunnable {

		protected internal readonly ILogger logger;

		protected internal ADefaultResolver(ILogger logger) : base(logger) {
			this.logger = logger;
		}

		public virtual void cleanUpAfterRun() {
		}

		public virtual void cancelResolution() {
		}

		public abstract string getName();

		public abstract void run();

		public abstract bool resolveAsync();

		public abstract bool resolutionSucceeded();

		/// <summary>
		/// Environment variable first, system property second: if the variable is set to "x", "x"
		/// is returned and the property is never read. Returns null when neither is set, or when a
		/// lookup throws, in which case a warning is logged.
		/// </summary>
		protected internal virtual string getProperty(string envVariableName, string sysPropertyKey, string propertyName) {
			try {
				string value = SystemUtils.getenv(envVariableName);
				if (value != null) {
					string logMessage = getName() + " found env variable [" + envVariableName + "] for " + propertyName + " [{0}]";
					if (!envVariableName.Equals(ALVIREL_AGENT_ACCOUNT_ACCESS_KEY_ENV_VAR) && !envVariableName.Equals(ALVIREL_CONTROLLER_KEYSTORE_PASSWORD_ENV_VAR)) {
						logger.Info(string.Format(logMessage, value));
					} else {
						logger.Info(string.Format(logMessage, "****"));
					}
					return value;
				}
				value = SystemUtils.getProperty(sysPropertyKey);
				if (value != null) {
					string logMessage = getName() + " found system property [" + sysPropertyKey + "] for " + propertyName + " [{0}]";
					if (!sysPropertyKey.Equals(ALVIREL_AGENT_ACCOUNT_ACCESS_KEY_SYS_PROP) && !sysPropertyKey.Equals(ALVIREL_CONTROLLER_KEYSTORE_PASSWORD_SYS_PROP)) {
						logger.Info(string.Format(logMessage, value));
					} else {
						logger.Info(string.Format(logMessage, "****"));
					}
					return value;
				}
			} catch (Exception e) {
				logger.Warn(e, $"Error in {getName()} reading environment variable/system property ");
			}

			return null;
		}

	}

}
