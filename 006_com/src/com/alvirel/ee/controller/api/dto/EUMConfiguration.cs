namespace com.alvirel.ee.controller.api.dto
{
	using ArrayUtilsHelper = com.alvirel.ee.util.collections.ArrayUtilsHelper;

	using ServletMatchRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet.ServletMatchRule;

	/// <summary>
	/// Settings for end-user monitoring of one application. Setters store arrays by reference, so a
	/// caller that keeps and changes an array changes this object too.
	/// </summary>
	public class EUMConfiguration : APersistentObject
	{
		/// <summary>
		/// Version number for serialized copies of this class; change it only when the serialized
		/// form is meant to become incompatible.
		/// </summary>
		private const long serialVersionUID = 1L;

		/// <summary>
		/// Whether EUM is enabled/disabled for this application.
		/// </summary>
		private bool enabled;

		/// <summary>
		/// Template for the JS to be injected, with custom tags in it like %FetchURL% to be replaced at runtime.
		/// </summary>
		private string injectedJSTemplate;

		/// <summary>
		/// The external JS URL to be fetched and injected by the agent.
		/// </summary>
		private string externalJSFetchURL;

		/// <summary>
		/// The heart beat URL to be fetched.  It pings periodically.  No longer needed, may be removed.
		/// </summary>
		private string heartBeatURL;

		/// <summary>
		/// Plain flag with no coupling to the other flags; setting it does not change enabled.
		/// </summary>
		private bool automatic;

		/// <summary>
		/// Plain flag with no coupling to the other flags; setting it does not change enabled.
		/// </summary>
		private bool manual;

		/// <summary>
		/// Not used externally.
		/// </summary>
		private string eumCloudApplicationKey;

		/// <summary>
		/// The beacon URL where the beacons are sent by JS back to the controller.
		/// </summary>
		private string eumBeaconUrl;

		/// <summary>
		/// The JS URL that is injected.
		/// </summary>
		private string eumJSUrl;

		/// <summary>
		/// The tiers that are targeted.  If this is empty, all tiers are targeted.
		/// </summary>
		private long[] targetTierIDs;

		/// <summary>
		/// The rules for excluding from JS injection.
		/// </summary>
		private ServletMatchRule[] excludeRules;

		/// <summary>
		/// The rules for including in JS injection (which affectively means everything else is excluded).
		/// </summary>
		private ServletMatchRule[] includeRules;

		/// <summary>
		/// Set by UI for Java frameworks that we have registered to enable auto-injection attribute for in the jsp tag
		/// </summary>
		private string frameworksToEnableAttributeInjection;

		/// <summary>
		/// Whether mobile RUM is enabled/disabled for this application.
		/// </summary>
		private bool mobileEnabled;

		/// <summary>
		/// Title used in script.
		/// </summary>
		private string globalAccountName;

		// Since 4.2.8.0

		/// <summary>
		/// If enabled, will inject server side header with AlviRel specific parameters as the HTTP response is 
		/// returned to the end user. Currently this is done for Java and .NET RUM agents.
		/// 
		/// @since 4.2.8.0
		/// </summary>
		private bool btHeaderInjectionEnabled;

		/// <summary>
		/// The rules for excluding JS injection for the BT instrumented by the agents.
		/// 
		/// @since 4.2.8.0
		/// </summary>
		private ServletMatchRule[] btExcludeRules;

		/// <summary>
		/// The rules for including JS injection for the BT instrumented by the agents
		/// 
		/// @since 4.2.8.0
		/// </summary>
		private ServletMatchRule[] btIncludeRules;

		/// <summary>
		/// @since 4.3
		/// </summary>
		private bool iotEnabled;

		/// <summary>
		/// Defines if BT header is enabled (used for both btHeaderInjectionEnabled and mobileEnabled. 
		/// 
		/// @since 4.4.1 </summary>
		private bool btHeaderInjectionForSafeAgentEnabled;

		/// <summary>
		/// Whether API monitoring is enabled/disabled for this application.
		/// 
		/// @since 4.5.3.0
		/// </summary>
		private bool apiMonitoringEnabled;

		/// <summary>
		/// Is consent to cookie usage from the user or profile required or not.
		/// 
		/// @since 4.5.3.0
		/// </summary>
		private bool cookieConsentRequired;

		/// <summary>
		/// Whether web is enabled or disabled for this application.
		/// 
		/// @since 4.5.3.0
		/// </summary>
		private bool webEnabled;

		/// <summary>
		/// Rules for injecting extra JS code in a rule specified manner.
		/// </summary>
		private EUMInjectionRule[] injectionRules;

		/// <summary>
		/// Rules for parsing for EUM keys from custom libraries.  
		/// </summary>
		private EUMParserRule[] parsingRules;

		// Add since 4.2.8.5

		/// <summary>
		/// The JS URL over https that is injected.
		/// 
		/// @since 4.2.8.5
		/// </summary>
		private string eumJSUrlHttps;

		/// <summary>
		/// The beacon URL over https where the beacons are sent by JS back to the controller.
		/// 
		/// @since 4.2.8.5
		/// </summary>
		private string eumBeaconHttpsUrl;

		/// <summary>
		/// The external JS URL over https to be fetched and injected by the agent.
		/// 
		/// @since 4.2.8.5
		/// </summary>
		private string externalJSFetchURLHttps;

		/// <summary>
		/// Which EUM publlic App Key is being targeted.  Mostly for multi-region EUM accounts, although not necessarily.
		/// 
		/// @since 4.2.8.5
		/// </summary>
		private long? targetedEUMAppId;

		// SaaS doc default 0 if SaaS EUM and 1 (internal) otherwise
		/// <summary>
		/// 0 - external, 1 - application server, which specifies where we're fetching the JS from.
		/// 
		/// @since 4.2.8.5
		/// </summary>
		private int hostOption;

		/// <summary>
		/// @since 4.2.9
		/// </summary>
		private bool enableCrossDomainSessionCorrelation;

		/// <summary>
		/// app wide <useCustomConfig>
		/// @since 4.4.6
		/// </summary>
		private bool enableCustomConfig;

		/// <summary>
		/// app wide <customConfig>
		/// </summary>
		private string eumCustomConfig;

		/// <summary>
		/// app wide <advancedConfig>
		/// </summary>
		private string eumAdvancedConfig;

		/// <summary>
		/// app wide <windowConfig>
		/// </summary>
		private string eumWindowConfig;

		/// <summary>
		/// Is consent to cookie usage from the user or profile required or not.
		/// </summary>
		private bool accountCookieConsentRequired;

		/// <summary>
		/// configuration for Session Replay Agent
		/// </summary>
		private string sessionReplayAgentConfig;

		/// <summary>
		/// ************ ONLY GETTERS AND SETTERS AFTER THIS POINT *********************
		/// </summary>
		public virtual bool isEnabled()
		{
			return enabled;
		}

		public virtual void setEnabled(bool enabled)
		{
			this.enabled = enabled;
		}

		public virtual bool isAccountCookieConsentRequired()
		{
			return accountCookieConsentRequired;
		}

		public virtual void setAccountCookieConsentRequired(bool accountCookieConsentRequired)
		{
			this.accountCookieConsentRequired = accountCookieConsentRequired;
		}

		public virtual bool isMobileEnabled()
		{
			return mobileEnabled;
		}

		/// <summary>
		/// Turning mobile on also turns enabled on, but turning it off leaves enabled unchanged, so
		/// enabled stays true until it is cleared explicitly.
		/// </summary>
		public virtual void setMobileEnabled(bool mobileEnabled)
		{
			this.mobileEnabled = mobileEnabled;
			// Test the stored field after assignment so the cascade follows the value actually
			// kept.
			if (this.mobileEnabled)
			{
				this.setEnabled(true);
			}
		}

		public virtual bool isWebEnabled()
		{
			return webEnabled;
		}

		/// <summary>
		/// Same one-way cascade as mobile: true forces enabled to true, false leaves enabled as it
		/// was.
		/// </summary>
		public virtual void setWebEnabled(bool enabled)
		{
			webEnabled = enabled;
			if (webEnabled)
			{
				setEnabled(true);
			}
		}

		public virtual void setBtHeaderInjectionForSafeAgentEnabled(bool enabled)
		{
			btHeaderInjectionForSafeAgentEnabled = enabled;
		}

		public virtual bool isIotEnabled()
		{
			return iotEnabled;
		}

		/// <summary>
		/// Same one-way cascade: true forces enabled to true, false never clears it.
		/// </summary>
		public virtual void setIotEnabled(bool iotEnabled)
		{
			this.iotEnabled = iotEnabled;
			if (this.iotEnabled)
			{
				this.setEnabled(true);
			}
		}

		public virtual string getGlobalAccountName()
		{
			return globalAccountName;
		}

		public virtual void setGlobalAccountName(string globalAccountName)
		{
			this.globalAccountName = globalAccountName;
		}

		public virtual string getInjectedJSTemplate()
		{
			return injectedJSTemplate;
		}

		public virtual void setInjectedJSTemplate(string injectedJSTemplate)
		{
			this.injectedJSTemplate = injectedJSTemplate;
		}

		public virtual string getExternalJSFetchURL()
		{
			return externalJSFetchURL;
		}

		public virtual void setExternalJSFetchURL(string externalJSFetchURL)
		{
			this.externalJSFetchURL = externalJSFetchURL;
		}

		public virtual string getExternalJSFetchURLHttps()
		{
			return externalJSFetchURLHttps;
		}

		public virtual void setExternalJSFetchURLHttps(string externalJSFetchURLHttps)
		{
			this.externalJSFetchURLHttps = externalJSFetchURLHttps;
		}

		public virtual string getHeartBeatURL()
		{
			return heartBeatURL;
		}

		public virtual void setHeartBeatURL(string heartBeatURL)
		{
			this.heartBeatURL = heartBeatURL;
		}

		public virtual bool isAutomatic()
		{
			return automatic;
		}

		public virtual void setAutomatic(bool automatic)
		{
			this.automatic = automatic;
		}

		public virtual bool isManual()
		{
			return manual;
		}

		public virtual void setManual(bool manual)
		{
			this.manual = manual;
		}

		public virtual bool isCookieConsentRequired()
		{
			return cookieConsentRequired;
		}

		public virtual void setCookieConsentRequired(bool cookieConsentRequired)
		{
			this.cookieConsentRequired = cookieConsentRequired;
		}

		public virtual ServletMatchRule[] getExcludeRules()
		{
			return excludeRules;
		}

		/// <summary>
		/// Being params, a call with no arguments stores an empty array rather than null.
		/// </summary>
		public virtual void setExcludeRules(params ServletMatchRule[] excludeRules)
		{
			this.excludeRules = excludeRules;
		}

		public virtual ServletMatchRule[] getIncludeRules()
		{
			return includeRules;
		}

		/// <summary>
		/// An empty array from a no-argument call is stored as it is; null is stored only when null
		/// is passed.
		/// </summary>
		public virtual void setIncludeRules(params ServletMatchRule[] includeRules)
		{
			this.includeRules = includeRules;
		}

		public virtual ServletMatchRule[] getBtExcludeRules()
		{
			return btExcludeRules;
		}

		public virtual void setBtExcludeRules(params ServletMatchRule[] excludeRules)
		{
			this.btExcludeRules = excludeRules;
		}

		public virtual ServletMatchRule[] getBtIncludeRules()
		{
			return btIncludeRules;
		}

		public virtual void setBtIncludeRules(params ServletMatchRule[] includeRules)
		{
			this.btIncludeRules = includeRules;
		}

		public virtual EUMInjectionRule[] getInjectionRules()
		{
			return this.injectionRules;
		}

		public virtual void setInjectionRules(params EUMInjectionRule[] injectionRules)
		{
			this.injectionRules = injectionRules;
		}

		public virtual string getFrameworksToEnableAttributeInjection()
		{
			return frameworksToEnableAttributeInjection;
		}

		public virtual void setFrameworksToEnableAttributeInjection(string frameworksToEnableAttributeInjection)
		{
			this.frameworksToEnableAttributeInjection = frameworksToEnableAttributeInjection;
		}

		public virtual EUMParserRule[] getParsingRules()
		{
			return this.parsingRules;
		}

		public virtual void setParsingRules(params EUMParserRule[] parsingRules)
		{
			this.parsingRules = parsingRules;
		}

		/// <summary>
		/// We should match the default in Login.server.js 
		/// 
		/// @since 4.2.8.0
		/// </summary>
		public static EUMConfiguration getDefaultValue()
		{
			// Start from the field defaults; only the values that differ from them, or that must
			// be stated, are set below.
			EUMConfiguration eumConfiguration = new EUMConfiguration();
			// Passing false does not touch enabled, so this order leaves enabled false.
			eumConfiguration.setMobileEnabled(false);
			eumConfiguration.setWebEnabled(false);
			// Set enabled last so neither of the calls above can leave it true.
			eumConfiguration.setEnabled(false);
			// This and cookie consent default to true, unlike the bool field default of false.
			eumConfiguration.setBtHeaderInjectionForSafeAgentEnabled(true);
			eumConfiguration.setCookieConsentRequired(true);
			return eumConfiguration;
		}

		public virtual string getEumCloudApplicationKey()
		{
			return eumCloudApplicationKey;
		}

		public virtual void setEumCloudApplicationKey(string eumCloudApplicationKey)
		{
			this.eumCloudApplicationKey = eumCloudApplicationKey;
		}

		public virtual bool isBtHeaderInjectionForSafeAgentEnabled()
		{
			return btHeaderInjectionForSafeAgentEnabled;
		}

		public virtual string getEumBeaconUrl()
		{
			return eumBeaconUrl;
		}

		public virtual void setEumBeaconUrl(string eumBeaconUrl)
		{
			this.eumBeaconUrl = eumBeaconUrl;
		}

		public virtual string getEumBeaconHttpsUrl()
		{
			return eumBeaconHttpsUrl;
		}

		public virtual void setEumBeaconHttpsUrl(string eumBeaconHttpsUrl)
		{
			this.eumBeaconHttpsUrl = eumBeaconHttpsUrl;
		}

		public virtual string getEumJSUrl()
		{
			return eumJSUrl;
		}

		public virtual void setEumJSUrl(string eumJSUrl)
		{
			this.eumJSUrl = eumJSUrl;
		}

		public virtual string getEumJSUrlHttps()
		{
			return eumJSUrlHttps;
		}

		public virtual void setEumJSUrlHttps(string eumJSUrlHttps)
		{
			this.eumJSUrlHttps = eumJSUrlHttps;
		}

		public virtual long[] getTargetTierIDs()
		{
			return targetTierIDs;
		}

		/// <summary>
		/// The array is kept by reference, not copied.
		/// </summary>
		public virtual void setTargetTierIDs(long[] targetTierIDs)
		{
			this.targetTierIDs = targetTierIDs;
		}

		/// <summary>
		/// Null leaves no EUM app targeted; nullable, so unlike the other ids it has a distinct
		/// unset state.
		/// </summary>
		public virtual void setTargetedEUMAppId(long? eumAppId)
		{
			this.targetedEUMAppId = eumAppId;
		}

		public virtual long? getTargetedEUMAppId()
		{
			return targetedEUMAppId;
		}

		public virtual void setBtHeaderInjectionEnabled(bool enabled)
		{
			this.btHeaderInjectionEnabled = enabled;
		}

		public virtual bool isBtHeaderInjectionEnabled()
		{
			return btHeaderInjectionEnabled;
		}

		public virtual bool isApiMonitoringEnabled()
		{
			return apiMonitoringEnabled;
		}

		public virtual void setApiMonitoringEnabled(bool apiMonitoringEnabled)
		{
			this.apiMonitoringEnabled = apiMonitoringEnabled;
		}

		public virtual bool isEnableCrossDomainSessionCorrelation()
		{
			return enableCrossDomainSessionCorrelation;
		}

		public virtual void setEnableCrossDomainSessionCorrelation(bool enableCDSC)
		{
			this.enableCrossDomainSessionCorrelation = enableCDSC;
		}

		public virtual bool isEnableCustomConfig()
		{
			return enableCustomConfig;
		}

		public virtual void setEnableCustomConfig(bool enableCustomConfig)
		{
			this.enableCustomConfig = enableCustomConfig;
		}

		public virtual string getEumCustomConfig()
		{
			return this.eumCustomConfig;
		}

		public virtual void setEumCustomConfig(string customConfig)
		{
			this.eumCustomConfig = customConfig;
		}

		public virtual string getEumAdvancedConfig()
		{
			return this.eumAdvancedConfig;
		}

		public virtual void setEumAdvancedConfig(string advancedConfig)
		{
			this.eumAdvancedConfig = advancedConfig;
		}

		public virtual string getEumWindowConfig()
		{
			return this.eumWindowConfig;
		}

		public virtual void setEumWindowConfig(string windowConfig)
		{
			this.eumWindowConfig = windowConfig;
		}

		public virtual int getHostOption()
		{
			return this.hostOption;
		}

		/// <summary>
		/// The field comment gives 0 for external and 1 for application server; other values are
		/// stored without checks.
		/// </summary>
		public virtual void setHostOption(int hostOption)
		{
			this.hostOption = hostOption;
		}

		public virtual string getSessionReplayAgentConfig()
		{
			return sessionReplayAgentConfig;
		}

		public virtual void setSessionReplayAgentConfig(string sessionReplayAgentConfig)
		{
			this.sessionReplayAgentConfig = sessionReplayAgentConfig;
		}
	}
}
