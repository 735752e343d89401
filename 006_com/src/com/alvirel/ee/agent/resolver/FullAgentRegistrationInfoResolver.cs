/*
 * Resolves an agent's application, component and node names, runtime directory and registration
 * flags into one AgentRegistrationInfo. run first reads each value through the inherited
 * getProperty lookup, then fills values that are still null from the XML identity files in the
 * order given. It then expands token-prefixed names and, when
 * createDefaultAgentRegistrationInfoIfMissing is set, substitutes defaults. In self-service mode
 * with a name provider, the provider receives the names and returns the final ones. Missing names
 * set unableToRegister; the stored registrationInfo is null until run finishes.
 */
namespace com.alvirel.ee.agent.resolver
{
	public class FullAgentRegistrationInfoResolver : ADefaultResolver, IAgentRegistrationInfoResolver, IResolver, com.alvirel.ee.util.csspecific.threads.Runnable
	{
		/// <summary>
		/// May be null, because the shorter constructors pass null; entries may also be null and
		/// are skipped. Files are read in array order.
		/// </summary>
		private readonly string[] identityFilePaths;

		public static readonly string CREATE_DEFAULT_AGENT_INFO_IF_MISSING_PROP_NAME = "AlviRel.com.alvirel.ee.agent.coordinator.FullAgentRegistrationInfoResolver.CreateDefaultAgentInfoIfMissing";

		/// <summary>
		/// Computed once in the constructor, so later changes to the property do not affect an
		/// existing instance.
		/// </summary>
		protected internal bool createDefaultAgentRegistrationInfoIfMissing;

		/// <summary>
		/// Chains to the full constructor with no name provider and no identity files, so run uses
		/// only property lookups and defaults.
		/// </summary>
		public FullAgentRegistrationInfoResolver(com.alvirel.ee.util.logging.Logger logger):this(logger, (SelfServiceNameProvider)null, (string[])null)
		{
		}

		public FullAgentRegistrationInfoResolver(com.alvirel.ee.util.logging.Logger logger, SelfServiceNameProvider selfServiceNameProvider):this(logger, selfServiceNameProvider, (string[])null)
		{
		}

		public FullAgentRegistrationInfoResolver(com.alvirel.ee.util.logging.Logger logger, params string[] identityFilePath):this(logger, (SelfServiceNameProvider)null, identityFilePath)
		{
		}

		public FullAgentRegistrationInfoResolver(com.alvirel.ee.util.logging.Logger logger, SelfServiceNameProvider selfServiceNameProvider, params string[] identityFilePath):base(logger)
		{
			this.identityFilePaths = identityFilePath;
			this.selfServiceNameProvider = selfServiceNameProvider;
			// Must follow the field assignments above; the value is fixed for the life of this
			// instance.
			this.createDefaultAgentRegistrationInfoIfMissing = this.shouldCreateAgentInfoIfMissing();
		}

		protected internal virtual bool shouldCreateAgentInfoIfMissing()
		{
			string property = this.getProperty("AlviRel.com.alvirel.ee.agent.coordinator.FullAgentRegistrationInfoResolver.CreateDefaultAgentInfoIfMissing", CREATE_DEFAULT_AGENT_INFO_IF_MISSING_PROP_NAME, CREATE_DEFAULT_AGENT_INFO_IF_MISSING_PROP_NAME);
			// The true default means defaults are created unless the property parses as false.
			return com.alvirel.ee.util.stringop.StringOperations.parseBoolean(property, true);
		}

		/// <summary>
		/// Returns null before run has completed.
		/// </summary>
		public virtual AgentRegistrationInfo getAgentRegistrationInfo()
		{
			return this.registrationInfo;
		}

		public override void cancelResolution()
		{
		}

		public override void cleanUpAfterRun()
		{
		}

		public override string getName()
		{
			return "FullAgentRegistrationInfoResolver";
		}

		public override bool resolutionSucceeded()
		{
			// True after any completed run, even when unableToRegister was set, because run always
			// builds the info object.
			return !(this.registrationInfo == null);
		}

		public override bool resolveAsync()
		{
			return false;
		}

		public override void run()
		{
			this.logger.debug(this.getName() + " is resolving agent registration info");
			// Each lookup gets an environment variable name, a system property name and a literal
			// key. A null result counts as not found, and only null values are filled from the
			// identity files below.
			string property = this.getProperty(AgentSystemProperties.ALVIREL_AGENT_APPLICATION_NAME_ENV_VAR, AgentSystemProperties.ALVIREL_AGENT_APPLICATION_NAME_SYS_PROP, "ALVIREL_AGENT_APPLICATION_NAME");
			string property2 = this.getProperty(AgentSystemProperties.ALVIREL_AGENT_COMPONENT_NAME_ENV_VAR, AgentSystemProperties.ALVIREL_AGENT_COMPONENT_NAME_SYS_PROP, "ALVIREL_AGENT_COMPONENT_NAME");
			string property3 = this.getProperty(AgentSystemProperties.ALVIREL_AGENT_NODE_NAME_ENV_VAR, AgentSystemProperties.ALVIREL_AGENT_NODE_NAME_SYS_PROP, "ALVIREL_AGENT_NODE_NAME");
			string property4 = this.getProperty(AgentSystemProperties.ALVIREL_AGENT_RUNTIME_DIR_ENV_VAR, AgentSystemProperties.ALVIREL_AGENT_RUNTIME_DIR, "ALVIREL_AGENT_RUNTIME_DIR");
			string property5 = this.getProperty(AgentSystemProperties.ALVIREL_SELF_SERVICE_MODE_ENV_VAR, AgentSystemProperties.ALVIREL_SELF_SERVICE_MODE_SYS_PROP, "ALVIREL_SELF_SERVICE_MODE");
			// flag holds self-service mode and value holds forced registration; both stay false
			// when no identity file parses.
			bool flag = false;
			bool value = false;
			if (this.identityFilePaths != null && this.identityFilePaths.Length > 0)
			{
				string[] array = this.identityFilePaths;
				for (int num = 0; num < array.Length; num++)
				{
					string obj = array[num];
					// Files that do not exist are skipped without logging.
					if (obj != null && AgentResolverHelper.configFileExists(obj))
					{
						com.alvirel.org.w3c.dom.Document obj2 = null;
						try
						{
							obj2 = com.alvirel.ee.util.xml.XmlUtil.parseFile(obj, "/AgentRegistrationInfo", this.logger);
						}
						catch (global::System.Exception exception_)
						{
							// A file that fails to parse is logged and skipped, and the loop moves
							// on to the next path.
							this.logger.error("Unable to load identity config file:", exception_);
						}
						if (obj2 != null)
						{
							com.alvirel.org.w3c.dom.Element uT = obj2.getDocumentElement();
							// Filled only while still null, so a property value or an earlier file
							// wins. Empty element text is ignored, which leaves the slot open for
							// a later file.
							if (property == null)
							{
								string obj3 = com.alvirel.ee.util.xml.XmlUtil.getChildElementText(uT, com.alvirel.ee.agent.configuration.identity.TagNames.APPLICATION_NAME);
								if (obj3 != null)
								{
									if (obj3.Length > 0)
									{
										property = obj3;
									}
								}
							}
							if (property2 == null)
							{
								string obj4 = com.alvirel.ee.util.xml.XmlUtil.getChildElementText(uT, com.alvirel.ee.agent.configuration.identity.TagNames.COMPONENT_NAME);
								if (obj4 != null)
								{
									if (obj4.Length > 0)
									{
										property2 = obj4;
									}
								}
							}
							if (property3 == null)
							{
								string computerName = com.alvirel.ee.util.xml.XmlUtil.getChildElementText(uT, com.alvirel.ee.agent.configuration.identity.TagNames.NODE_NAME);
								if (computerName != null)
								{
									if (computerName.Length > 0)
									{
										property3 = computerName;
									}
								}
							}
							if (property4 == null)
							{
								string obj6 = com.alvirel.ee.util.xml.XmlUtil.getChildElementText(uT, com.alvirel.ee.agent.configuration.identity.TagNames.AGENT_RUNTIME_DIR);
								if (obj6 != null)
								{
									if (obj6.Length > 0)
									{
										this.logger.info(this.getName() + " got run dir [" + obj6 + "] from identity file");
										property4 = obj6;
									}
								}
							}
							// A missing element, or text that does not parse as a boolean, gives
							// false. The value is overwritten by each
							// identity file that parses, so the last parsed file decides forced
							// registration.
							value = com.alvirel.ee.util.stringop.StringOperations.parseBoolean(com.alvirel.ee.util.xml.XmlUtil.getChildElementText(uT, com.alvirel.ee.agent.configuration.identity.TagNames.FORCE_AGENT_REGISTRATION), false);
							if (value)
							{
								this.logger.info(this.getName() + " Ctlr registration forced");
							}
							// After one file supplies a self-service element, property5 is
							// non-null and later files cannot change flag. A self-service value
							// found by getProperty also leaves flag false.
							if (property5 == null)
							{
								property5 = com.alvirel.ee.util.xml.XmlUtil.getChildElementText(uT, com.alvirel.ee.agent.configuration.identity.TagNames.SELF_SERVICE);
								if (property5 != null)
								{
									flag = com.alvirel.ee.util.stringop.StringOperations.parseBoolean(property5, false);
								}
								this.logger.info(this.getName() + " got self service mode = " + System.Convert.ToString(flag) + " from identity file");
							}
						}
					}
				}
			}
			// Token expansion runs after the file scan, so names read from files are expanded too.
			property = this.replaceTokenPrefix(property);
			// A default application name is used only when the javaagent node-name property is
			// non-empty; otherwise the name stays null or empty and is caught by the missing check
			// below.
			if (createDefaultAgentRegistrationInfoIfMissing && (property == null || property.Length == 0))
			{
				string javaAgentNodeName = com.alvirel.ee.util.system.SystemUtils.getProperty(AgentSystemProperties.ALVIREL_AGENT_NODE_NAME_FROM_JAVAAGENT);
				if (com.alvirel.ee.util.stringop.StringOperations.isNotEmpty(javaAgentNodeName))
				{
					property = com.alvirel.ee.util.system.SystemUtils.getProperty(AgentSystemProperties.ALVIREL_DEFAULT_APP_NAME_OVERRIDE_PROP_NAME, AgentSystemProperties.ALVIREL_DEFAULT_APP_NAME);
				}
			}
			this.logger.info(this.getName() + " Using default application name " + property);
			// Read once and reused for both the component and node defaults.
			string nodeNameFromJavaAgentArg = this.getNodeNameFromJavaAgentArg();
			property2 = this.replaceTokenPrefix(property2);
			// Set when either the component or node name was taken from the javaagent argument.
			bool flag2 = false;
			bool reuseNodeName = com.alvirel.ee.util.stringop.StringOperations.parseBoolean(com.alvirel.ee.util.system.SystemUtils.getProperty(AgentSystemProperties.REUSE_NODENAME), false);
			// The literal SELF_NODE_NAME is treated as a placeholder, the same as an empty name.
			if (createDefaultAgentRegistrationInfoIfMissing && (property2 == null || property2.Length == 0 || property2.Equals("SELF_NODE_NAME")))
			{
				if (nodeNameFromJavaAgentArg != null)
				{
					property2 = nodeNameFromJavaAgentArg;
					flag2 = true;
				}
				else if (!flag || this.selfServiceNameProvider == null)
				{
					this.unableToRegister = true;
					property2 = AgentSystemProperties.UNKNOWN_NAME;
				}
			}
			this.logger.info(this.getName() + " using componentName of '" + property2 + "'");
			property3 = this.replaceTokenPrefix(property3);
			if (createDefaultAgentRegistrationInfoIfMissing && (property3 == null || property3.Length == 0 || property3.Equals("SELF_NODE_NAME")))
			{
				if (nodeNameFromJavaAgentArg != null)
				{
					property3 = nodeNameFromJavaAgentArg;
					flag2 = true;
				}
				else if (!reuseNodeName && !flag)
				{
					this.unableToRegister = true;
					property3 = AgentSystemProperties.UNKNOWN_NAME;
				}
			}
			this.logger.info(this.getName() + " using nodeName of '" + property3 + "'");
			bool flag3 = false;
			bool flag4 = false;
			// The provider can replace all three names. flag3 records whether it resolved them and
			// flag4 records whether the node name is unique.
			if (flag && this.selfServiceNameProvider != null)
			{
				this.selfServiceNameProvider.setApplicationName(property);
				this.selfServiceNameProvider.setComponentName(property2);
				this.selfServiceNameProvider.setNodeName(property3);
				this.selfServiceNameProvider.resolveNames();
				property = this.selfServiceNameProvider.getApplicationName();
				property2 = this.selfServiceNameProvider.getComponentName();
				flag4 = this.selfServiceNameProvider.isUniqueNodeName();
				property3 = this.selfServiceNameProvider.getNodeName();
				flag3 = this.selfServiceNameProvider.isResolved();
			}
			// Skipped when the provider resolved the names, so provider results are not re-checked
			// for placeholders.
			if (!flag3)
			{
				bool missingAppName = property == null || property.Length == 0 || property.Equals("SELF_NODE_NAME") || property.Equals(AgentSystemProperties.UNKNOWN_NAME);
				bool missingComponentName = property2 == null || property2.Length == 0 || property2.Equals("SELF_NODE_NAME") || property2.Equals(AgentSystemProperties.UNKNOWN_NAME);
				// reuseNodeName exempts the node name from this check, so only the application or
				// component name can fail it.
				bool missingNodeName = !reuseNodeName && (property3 == null || property3.Length == 0 || property3.Equals("SELF_NODE_NAME") || property3.Equals(AgentSystemProperties.UNKNOWN_NAME));
				if (missingAppName || missingComponentName || missingNodeName)
				{
					this.logger.info(string.Format("Resolved application name [{0}] component name [{1}] node name '{2}'", property != null ? property : "null", property2 != null ? property2 : "null", property3 != null ? property3 : "null"));
					this.unableToRegister = true;
				}
			}
			// Built even when unableToRegister is set; callers distinguish the two through
			// isUnableToRegister.
			registrationInfo = new AgentRegistrationInfo(property, property2, property3, property4, value, flag2, flag, flag3, flag4, this.selfServiceNameProvider);
			if (this.selfServiceNameProvider != null)
			{
				// Hands the finished info back to the provider so it can read the names it helped
				// resolve.
				this.selfServiceNameProvider.setRegistrationInfo(registrationInfo);
			}
			this.logger.debug(this.getName() + " resolved fields successfully");
		}

		/// <summary>
		/// Only names starting with the token prefix are rewritten. "$AlviRel$." names are
		/// token-expanded; any other name drops its first character and is looked up as a system
		/// property, falling back to "DefaultInstrumentationApplication". Null or blank names
		/// return unchanged.
		/// </summary>
		private string replaceTokenPrefix(string name)
		{
			string result = name;
			if (!com.alvirel.ee.util.stringop.StringOperations.isBlank(name) && name.StartsWith(com.alvirel.ee.agent.configuration.identity.TagNames.TOKEN))
			{
				if (name.StartsWith("$AlviRel$."))
				{
					result = com.alvirel.ee.util.stringop.StringOperations.expandTokens(name);
				}
				else
				{
					string key = name.Substring(1);
					result = com.alvirel.ee.util.system.SystemUtils.getProperty(key, "DefaultInstrumentationApplication");
				}
			}
			return result;
		}

		/// <summary>
		/// Virtual so subclasses can supply the node name differently; a null result sends run down
		/// the unknown-name or reuse path.
		/// </summary>
		protected internal virtual string getNodeNameFromJavaAgentArg()
		{
			return this.getProperty("javaagent", AgentSystemProperties.ALVIREL_AGENT_NODE_NAME_FROM_JAVAAGENT, AgentSystemProperties.ALVIREL_AGENT_NODE_NAME_FROM_JAVAAGENT);
		}

		public virtual bool isUnableToRegister()
		{
			// Set by run; reads false before run or when every name was resolved.
			return this.unableToRegister;
		}

		public virtual SelfServiceNameProvider getSelfServiceNameProvider()
		{
			return this.selfServiceNameProvider;
		}
	}
}
