/*
 * Holds the agent's end-user-monitoring settings, mostly as process-wide static fields, and fills
 * them from two sources: single node property changes through servicePropertyChanged and whole
 * application config pushes through serviceConfigChanged. init must run first, because it
 * registers the singleton for both kinds of callback and stores the rule applier that most update
 * paths forward to. Both update paths finish by rebuilding the injected inline script once an
 * application key is known. EUM counts as enabled only when the pushed config and the enable-eum
 * node property both allow it. Per-request callers use checkRules to decide on script injection
 * and excludeByBTInjectionRules to decide on cookie and header correlation, both driven by the
 * include and exclude rule arrays stored from the last push.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;
using com.alvirel.ee.util.version;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using System.Collections.Generic;
using System;
using System.Configuration;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config
{
[com.alvirel.ee.agent.appagent.kernel.config.acnp.NodePropertyListener(id="AgentEUMConfiguration")]
public class AgentEUMConfiguration : com.alvirel.ee.agent.appagent.kernel.spi.IServicePropertyListener, com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IServiceConfigListener
    
{

    /// <summary>
    /// The EUM logger..
    /// </summary>
    private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.eum.EUMConfig");

    /// <summary>
    /// Eager singleton that getInstance returns and init registers. Most state is static, but
    /// maxNumCookiesInResponse and the two volatile node-property flags further down belong to this
    /// instance, so callers must go through this object to see values set on it.
    /// </summary>
    private static readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMConfiguration instance  = new com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMConfiguration ();

    /// <summary>
    /// A "alvirel.eum.js.version" system property overrides the agent version reported for the
    /// script.
    /// </summary>
    internal virtual String getAgentVersion () 
    {
        // Builds the agent's own version string through AgentVersion. The system property is
        // returned instead whenever it is set.
        AgentVersion systemProp = new AgentVersion (com.alvirel.ee.agent.appagent.kernel.AgentProperties.getInstance ().getVersion ());
        return com.alvirel.ee.util.system.SystemUtils.getProperty ("alvirel.eum.js.version", systemProp.ToString());
    }

    /// <summary>
    /// Only presence is tested, so the system property turns debug on whatever its value, even
    /// "false". A later enable-eum-debug property overwrites it.
    /// </summary>
    public static bool debug = com.alvirel.ee.util.system.SystemUtils.getProperty ("alvirel.eum.debug") != null;

    private const bool ENABLED_BY_NODE_PROPERTY_DEFAULT = true;

    /// <summary>
    /// Starts false, so EUM stays off until a config push arrives, even though the node-property
    /// side starts true.
    /// </summary>
    private static bool enabledByConfig = false;
    private static bool enabledByNodeProperty = true;
    /// <summary>
    /// Cached result of enabledByConfig AND enabledByNodeProperty. It is kept current by
    /// recomputeEnablement, which both setters call.
    /// </summary>
    private static bool enabled = false;
    /// <summary>
    /// isCookieEnabled requires at least one of these two correlation flags, and both are set only
    /// from config pushes.
    /// </summary>
    private static bool btHeaderInjectionEnabled = false;
    private static bool btHeaderInjectionForSafeAgentEnabled = false;
    /// <summary>
    /// Volatile because request threads read these flags while property and config callbacks write
    /// them.
    /// </summary>
    private static volatile bool cookieConsentRequired = false;
    private static volatile bool enableCookie = true;
    private static volatile bool enableUserAgentFiltering = true;
    private static volatile bool addXHRHeaders = false;
    /// <summary>
    /// Fallback whitelist. setUserAgentWhiteList returns to these four entries whenever it is given
    /// a null or empty list.
    /// </summary>
    private static readonly String[] userAgentWhiteListDefault = new String[] {"Mozilla", "Opera", "WebKit", "Nokia" };
    private static volatile System.Collections.Generic.IList<String> userAgentWhiteList = com.alvirel.ee.util.collections.CollectionHelper.asList<string>(userAgentWhiteListDefault);
    /// <summary>
    /// Per-instance limit starting at 15. eum-max-cookie-limit-per-response replaces it, with 15
    /// passed as the fallback for a value that cannot be parsed.
    /// </summary>
    private int maxNumCookiesInResponse = DEFAULT_MAX_NUM_COOKIES_IN_RESPONSE;
    private static String eumSendImageBeacon = "false";

    /// <summary>
    /// One matcher built with a null argument and shared by every include and exclude check below.
    /// </summary>
    public static readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.ServletMatcher SERVLET_MATCHER = new com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.ServletMatcher (null);

    /// <summary>
    /// Last-modification timestamp of the application config last applied.
    /// updateAppAgentConfigurationRequest sends it back on requests that are not full updates.
    /// </summary>
    private static long configTimeStamp = 0;

    /// <summary>
    /// Each of these stays null until a push or property sets it. Their setters return early on an
    /// unchanged value, so the log line appears only on a real change.
    /// </summary>
    private static String injectedJSTemplate = null;
    private static string appKey = null;
    private static string beaconHostName = null;
    private static string adrumExtensionUrlTemplate = null;
    private static string geoResolverHostName = null;
    private static string globalAccountName = null;

    /// <summary>
    /// Stays null until setupHtmlScriptPrefix runs with a non-null appKey.
    /// </summary>
    private static String injectedJS = null;


    private static volatile bool automatic = false;

    /// <summary>
    /// Assigned only in init. servicePropertyChanged's fallback, serviceConfigChanged and
    /// enableEumBtDuration all call through it, so init must come first.
    /// </summary>
    private static EUMRuleApplier eumRuleApplier;
    /// <summary>
    /// Each rule array is either null or non-empty, because serviceConfigChanged turns an empty
    /// array into null. The checks therefore only test for null.
    /// </summary>
    private static com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet.ServletMatchRule[] excludeRules = null;
    private static com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet.ServletMatchRule[] includeRules = null;
    private static com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet.ServletMatchRule[] btExcludeRules = null;
    private static com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet.ServletMatchRule[] btIncludeRules = null;

    /// <summary>
    /// A single object, re-parsed on every config push and handed again to the rule applier.
    /// </summary>
    private static EUMAttributeInjectionConfig attributeInjectionSet = new com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.EUMAttributeInjectionConfig ();

    private static InjectionTracker injectionTracker = new com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.InjectionTracker ();

    public static com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMConfiguration getInstance () {
        return instance;
    }

    virtual public void init (com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager configManager, EUMRuleApplier ruleApplier) {
        // Registers the singleton for the thirteen listed TransactionMonitoringService properties,
        // each of which servicePropertyChanged handles by name. It also registers the singleton
        // for config data keyed by this type's name, and this object as a general property
        // listener.
        configManager.registerConfigPropertyChangeListener ("TransactionMonitoringService", new String[] {"enable-eum", "enable-eum-debug", "enable-eum-cookie", "cookie-consent-required", "enable-eum-user-agent-filtering", "eum-user-agent-whitelist", "eum-app-key", "eum-beacon-url", "eum-async-js-url", "eum-geo-resolver-url", "eum-send-image-beacon", "always-add-eum-metadata-in-http-headers", "eum-max-cookie-limit-per-response"}, instance);
        configManager.registerConfigDataChangeListener (com.alvirel.ee.util.reflect.ReflectionUtilityCommon.getName (typeof(com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMConfiguration)), instance);
        configManager.registerConfigPropertyChangeListener (this);
        eumRuleApplier = ruleApplier;
    }

    virtual public String getInjectedJS () {
        // Callers receive null here, after an error is logged, until an app key has produced a
        // script.
        if (injectedJS == null) {
            logger.Error ("Injected JS requested before it was configured.");
        }
        return injectedJS;
    }

    virtual public bool isEnabled () {
        return enabled;
    }

    virtual public bool isCookieEnabled () {
        // Example: enable-eum-cookie true but both BT header injection flags false from the last
        // push gives false. Cookies need the property and at least one correlation flag.
        return enableCookie && (btHeaderInjectionEnabled || btHeaderInjectionForSafeAgentEnabled);
    }

    virtual public bool isCookieConsentRequired () {
         return cookieConsentRequired;
    }

    virtual public void setCookieConsentRequired (bool cookieConsentRequired) {
        // Writes the same static that the cookie-consent-required property and
        // setCookieConsentRequiredEnabled also write, so whichever runs last wins.
        com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMConfiguration.cookieConsentRequired = cookieConsentRequired;
    }

    virtual public bool isUserAgentFilteringEnabled () {
        return enableUserAgentFiltering;
    }

    virtual public System.Collections.Generic.IList<String> getUserAgentWhiteList () {
        return userAgentWhiteList;
    }

    virtual public bool alwaysAddXHRHeaders () {
        return addXHRHeaders;
    }

    void recomputeEnablement ()
    {
       // Example: config enabled but enable-eum set false gives isEum false, and EUM is off. The
       // log lines below are written on every call, even when nothing changed.
       bool isEum = enabledByConfig && enabledByNodeProperty;
       if (enabled != isEum) {
           enabled = isEum;
       }

       logger.Info("EUM Enabled: " + enabled);
       logger.Debug("enabledByConfig = " + enabledByConfig + ", enabledByNodeProperty = " + enabledByNodeProperty);
    }

    void setEnabledByConfig (bool enabled)
    {
        enabledByConfig = enabled;
        // Recomputing here keeps enabled from going stale when only one of the two inputs changes.
        recomputeEnablement ();
    }

    void setEnabledByNodeProperty (bool enabled)
    {
        enabledByNodeProperty = enabled;
        recomputeEnablement ();
    }

    void setBTHeaderInjectionEnabled (bool enabled)
    {
        logger.Info ("Older agents BT correlation Enabled: " + enabled);
        btHeaderInjectionEnabled = enabled;
    }

    void setBtHeaderInjectionForSafeAgentEnabled (bool enabled)
    {
        logger.Info ("Newer agents BT correlation Enabled: " + enabled);
        btHeaderInjectionForSafeAgentEnabled = enabled;
    }

    void setCookieConsentRequiredEnabled (bool appEnabled, bool accountEnabled)
    {
        logger.Info ("Cookie Consent Required: app_level=" + appEnabled + ", account_level=" + accountEnabled);
        // Consent is required if either level asks for it. For example, app false and account true
        // gives true.
        cookieConsentRequired = appEnabled | accountEnabled;
    }

    void setUserAgentWhiteList (String[] values)
    {
        // A null or zero-length array, such as one parsed from an empty property value, falls back
        // to the default list instead of leaving the whitelist empty.
        if (values != null && values.Length > 0)
        {
            userAgentWhiteList = CollectionHelper.asList<string>(values);
            logger.Info ("EUM user agent whitelist: " + com.alvirel.ee.util.collections.ArrayUtils.arrayFriendlyToString<string>(values));
        }
        else
        {
            userAgentWhiteList = CollectionHelper.asList<string>(userAgentWhiteListDefault);
            logger.Info("EUM user agent white list is set to empty. Revert back to default: " + com.alvirel.ee.util.collections.ArrayUtils.arrayFriendlyToString<string>(userAgentWhiteListDefault));
        }
    }

    void setInjectedJSTemplate (String value)
    {
        // An unchanged value, including null replaced by null, returns before logging, so repeated
        // identical pushes stay quiet.
        if (StringOperations.eqOrNull(value, injectedJSTemplate))
            return;


        injectedJSTemplate = value;

        // Logs at most the first 80 characters and always appends "...". A 200-character template
        // logs 80 characters, and a 30-character one logs all 30.
        logger.Info("EUM injected JS code template: " + (value == null ? "null" : value.Substring(0, Math.Min(value.Length, 80))) + "...");
    }

    void setAppKey (String value)
    {
        if (StringOperations.eqOrNull(value, appKey))
            return;


        appKey = value;
        // The key is logged in full on every change.
        logger.Info("EUM cloud application key: " + value);
    }

    void setBeaconHostName (String value)
    {
        if (StringOperations.eqOrNull(value, beaconHostName))
            return;


        beaconHostName = value;
        logger.Info("EUM beacon URL: " + value);
    }

    void setAdrumExtensionUrlTemplate (String value)
    {
        if (StringOperations.eqOrNull(value, adrumExtensionUrlTemplate))
            return;


        adrumExtensionUrlTemplate = value;

        logger.Info("EUM async JS file URL: " + value);
    }

    void setGeoResolverUrl (String value)
    {
        if (StringOperations.eqOrNull(value, geoResolverHostName))
            return;


        geoResolverHostName = value;
        logger.Info("EUM geo resolver URL: " + value);
    }

    void setGlobalAccountName (String value)
    {
        if (StringOperations.eqOrNull(value, globalAccountName))
            return;


        globalAccountName = value;
        logger.Info("Global account name: " + value);
    }

    virtual public bool isAutomatic () {
        return automatic;
    }

    void setAutomatic (bool value)
    {
       // Writes only on change. updateOOTBRules reads this value right after serviceConfigChanged
       // sets it.
       if (automatic == value)
            return;

        automatic = value;
    }

    void updateOOTBRules (com.alvirel.ee.controller.api.dto.EUMConfiguration configuration)
    {
    // Uses the pushed config's own enabled flag rather than the combined enabled field. Both it
    // and automatic must be true for the out-of-the-box rules; otherwise all rules are disabled.
    if (configuration.isEnabled () && automatic)
        {
            logger.Info ("Enabling automatic parsing and injection");
            eumRuleApplier.enableOotbRules ();
        }
        else
        {
            logger.Info ("Disabling automatic parsing and injection");
            eumRuleApplier.disableAllRules ();
        }
    }

    virtual public com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.InjectionTracker getInjectionTracker () {
        return injectionTracker;
    }

    virtual public long getConfigTimeStamp () {
        return configTimeStamp;
    }

    virtual public void servicePropertyChanged (String serviceName, String propertyName, String newPropertyValue) {
        logger.Info("Setting property [" + propertyName + "] to value [" + newPropertyValue + "]");
        // Names are compared exactly with Equals, and each branch handles one of the properties
        // registered in init. An unparsable boolean falls back to the default shown in its branch.
        if (propertyName.Equals ("enable-eum"))
        {
            // An unparsable value counts as true, matching the node-property side's starting
            // value.
            setEnabledByNodeProperty (com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean (newPropertyValue, true));
        }
        else if (propertyName.Equals ("enable-eum-debug"))
        {
            debug = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean (newPropertyValue, false);
        }
        else if (propertyName.Equals ("enable-eum-cookie"))
        {
            enableCookie = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean (newPropertyValue, true);
        }
        else if (propertyName.Equals ("cookie-consent-required"))
        {
            cookieConsentRequired = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean (newPropertyValue, false);
        }
        else if (propertyName.Equals ("enable-eum-user-agent-filtering"))
        {
            enableUserAgentFiltering = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean (newPropertyValue, true);
        }
        else if (propertyName.Equals ("eum-user-agent-whitelist"))
        {
            // The comma-separated value becomes an array, and an empty result restores the default
            // whitelist.
            setUserAgentWhiteList (com.alvirel.ee.util.stringop.StringOperations.parseCommaSeparatedStringToArray (newPropertyValue));
        }

        else if (propertyName.Equals ("eum-app-key"))
        {
            setAppKey (newPropertyValue);
        }

        else if (propertyName.Equals ("eum-beacon-url"))
        {
            //url where the JS agent will send the data
            setBeaconHostName (newPropertyValue);

        }
        else if (propertyName.Equals ("eum-async-js-url"))
        {
            //url where the js file resides.
            setAdrumExtensionUrlTemplate (newPropertyValue);
        }
        else if (propertyName.Equals ("eum-geo-resolver-url"))
        {
            //url for geo location.
            setGeoResolverUrl (newPropertyValue);
        }
        else if (propertyName.Equals ("eum-send-image-beacon"))
        {
            // Stored as the raw string without parsing.
            eumSendImageBeacon = newPropertyValue;
        }
        else if (propertyName.Equals ("always-add-eum-metadata-in-http-headers"))
        {
            addXHRHeaders = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean (newPropertyValue, false);
        }
        else if (propertyName.Equals ("eum-max-cookie-limit-per-response"))
        {
            maxNumCookiesInResponse = com.alvirel.ee.util.stringop.StringOperations.safeParseInteger (newPropertyValue, DEFAULT_MAX_NUM_COOKIES_IN_RESPONSE);
        }
        else
        {
            // Any other name is forwarded to the rule applier with a null service name.
            eumRuleApplier.servicePropertyChanged (null, propertyName, newPropertyValue);
        }
        // Runs after every property change, whichever branch was taken, so a new app key or
        // template takes effect at once.
        setupHtmlScriptPrefix ();
    }

    void setupHtmlScriptPrefix ()
    {
        // Without an app key the previous injectedJS, possibly null, is left unchanged. Only the
        // stored template is passed to the generator.
        if (appKey != null)
        {
            injectedJS = com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMJSGenerator.getInstance ().generateInjectedHTMLInlineScript (injectedJSTemplate
            );
        }
    }

    virtual public void updateAppAgentConfigurationRequest (com.alvirel.ee.rest.controller.request.spi.IAppAgentConfigurationRequest appAgentConfigRequest) {
        // A full update request reports -1 instead of the stored timestamp. Otherwise the
        // timestamp of the last applied push is sent.
        if (appAgentConfigRequest.isFullConfigUpdateRequested ()) {
            appAgentConfigRequest.setApplicationConfigTimestamp ((long)-1);
        }
        else {
            appAgentConfigRequest.setApplicationConfigTimestamp (configTimeStamp);
        }
    }

    virtual public void serviceConfigChanged (com.alvirel.ee.rest.controller.request.spi.IAppAgentConfigurationRequest serviceConfigData) {
        // The order below matters. Enablement is set before isEnabled is read, the URL and key
        // strings are set before the script is regenerated, and automatic is set before
        // updateOOTBRules reads it.
        com.alvirel.ee.controller.api.dto.ApplicationConfiguration appConfig = serviceConfigData.getApplicationConfiguration ();

        if (appConfig == null) {
             logger.Debug("No EUM configuration received in config");
            // A push with no application config, or no EUM section, returns before anything is
            // touched, so every earlier setting stays in force.
            return;
        }

        com.alvirel.ee.controller.api.dto.EUMConfiguration eumConfig = appConfig.getEumConfiguration ();
        if (eumConfig == null) {
            logger.Warn("EUMConfig was null in ApplicationConfiguration");
            return;
        }

        setEnabledByConfig (eumConfig.isEnabled ());

        setInjectedJSTemplate (eumConfig.getInjectedJSTemplate ());

        setAppKey (eumConfig.getEumCloudApplicationKey ());

        setBeaconHostName (eumConfig.getEumBeaconUrl ());

        setAdrumExtensionUrlTemplate (eumConfig.getEumJSUrl ());

        setGeoResolverUrl (eumConfig.getExternalJSFetchURL ());
        setGlobalAccountName (eumConfig.getGlobalAccountName ());

        setBTHeaderInjectionEnabled(eumConfig.isBtHeaderInjectionEnabled());
        setBtHeaderInjectionForSafeAgentEnabled(eumConfig.isBtHeaderInjectionForSafeAgentEnabled());

        setCookieConsentRequiredEnabled (eumConfig.isCookieConsentRequired(), eumConfig.isAccountCookieConsentRequired());

        // Regenerates the script only after all the string settings of this push are stored.
        setupHtmlScriptPrefix ();

        bool value = eumConfig.isAutomatic ();
        setAutomatic (value);
        // Runs before the manual and parsing rules are updated below, so those updates come after
        // any rule disabling done here.
        updateOOTBRules (eumConfig);

        // Uses the combined flag, so enable-eum set false clears the manual and parsing rules even
        // when the pushed config enables EUM.
        if (isEnabled ()) {
            logger.Info ("Enabling manual injection rules");
            eumRuleApplier.updateManualRules (eumConfig.getInjectionRules ());
            eumRuleApplier.updateParsingRules (eumConfig.getParsingRules ());
        } else {
            logger.Info ("Disabling manual injection rules");
            eumRuleApplier.updateManualRules (null);
            eumRuleApplier.updateParsingRules (null);
        }

        // Recorded only after the rules above are applied, and only when the push got past the
        // null checks.
        configTimeStamp = appConfig.getLastModificationTimestamp ();

        // Normalises an empty array to null. The four blocks below treat include, exclude, BT
        // include and BT exclude rules the same way.
        if (eumConfig.getIncludeRules () != null && eumConfig.getIncludeRules ().Length > 0) {
            includeRules = eumConfig.getIncludeRules ();
        } else {
            includeRules = null;
        }
        logger.Info ("EUM include rules: " + CollectionHelper.arrayToString<ServletMatchRule>(includeRules));

        if (eumConfig.getExcludeRules () != null && eumConfig.getExcludeRules ().Length > 0) {
            excludeRules = eumConfig.getExcludeRules ();
        } else {
            excludeRules = null;
        }

        logger.Info ("EUM exclude rules: " + CollectionHelper.arrayToString<ServletMatchRule>(excludeRules));

        if (eumConfig.getBtIncludeRules () != null && eumConfig.getBtIncludeRules ().Length > 0) {
            btIncludeRules = eumConfig.getBtIncludeRules ();
        } else {
            btIncludeRules = null;
        }
        logger.Info ("EUM bt include rules: " + CollectionHelper.arrayToString<ServletMatchRule>(btIncludeRules));

        if (eumConfig.getBtExcludeRules () != null && eumConfig.getBtExcludeRules ().Length > 0) {
            btExcludeRules = eumConfig.getBtExcludeRules ();
        } else {
            btExcludeRules = null;
        }

        logger.Info ("EUM bt exclude rules: " + CollectionHelper.arrayToString<ServletMatchRule>(btExcludeRules));
        // Splits the comma-separated framework list before it is normalised below.
        String[] arr = StringOperations.parseSeparatedStringToArray (eumConfig.getFrameworksToEnableAttributeInjection(), ",");
        updateAttributeInjectionFrameworkNames (arr);
    }

    void updateAttributeInjectionFrameworkNames (String[] frameworkNames)
    {
        // Each name is upper-cased in place in the passed array and added to a set, so "jsf" and
        // "JSF" count once as "JSF". The parsed config is then handed to the rule applier.
        ADHashSet<String> inputSet = new ADHashSet<string> ();
        for (int i = 0; i < frameworkNames.Length; i++) {
             frameworkNames[i] = StringOperations.toUppercaseEnglishLocale(frameworkNames[i]);
             inputSet.add (frameworkNames[i]);
        }
        attributeInjectionSet.parse (inputSet);
        eumRuleApplier.updateAttributeInjectionRules(attributeInjectionSet);
    }

    virtual public com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.EUMAttributeInjectionConfig getAttributeInjectionConfig () {
        return attributeInjectionSet;
    }

    virtual public bool checkRules (com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentRequestContext crc) {
        // When a request is present, any exclude match returns false first. After that, include
        // rules decide: true on the first match and false when none match. With no include rules
        // the result is true.
        if (crc != null && crc.getServletRequest() != null) {

            var servletRequest = crc.getServletRequest();
            //Check exclude first
            if (excludeRules != null) {
                foreach (com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet.ServletMatchRule matchRule in excludeRules) {
                    // matchRule turns the matcher's result into a yes or no for this single rule.
                    // The same constant third argument is passed in every check in this class.
                    if (com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionMatchTypeHelper.matchRule (SERVLET_MATCHER.matchServlet (servletRequest, matchRule, "DOESNOTMATTER"))) {
                        if (logger.IsDebugEnabled) {
                            logger.Debug("exclude rule match, eum enable check false");

                        }
                        return false;
                    }
                }
                if (logger.IsDebugEnabled) {
                    logger.Debug("No exclude rule match, will check include rules");
                }
            }

            if (includeRules != null) {
                // Example: no exclude rules and include rules [r1]. A request matching r1 gives
                // true, and any other request gives false.
                foreach (ServletMatchRule matchRule in includeRules) {
                    if (TransactionMatchTypeHelper.matchRule(SERVLET_MATCHER.matchServlet(servletRequest, matchRule, "DOESNOTMATTER"))) {
                        if (logger.IsDebugEnabled) {
                            logger.Debug("Include rule matches, eum enable check: true");
                        }
                        return true;
                    }
                }
                if (logger.IsDebugEnabled) {
                     logger.Debug("None of the include rules matched, eum enable check: false");
                }
                return false;
            } else {
                if (logger.IsDebugEnabled) {
                     logger.Debug("No include rules, eum enable check: true");
                }
                return true;
            }

        } else if ((includeRules == null || includeRules.Length == 0) && (excludeRules == null || excludeRules.Length == 0)) {
            if (logger.IsDebugEnabled) {
                logger.Debug ("No servlet request found and no rules, enable eum");
            }

            return true;
        }

        if (logger.IsDebugEnabled) {
            logger.Debug ("No servlet request found, eum enable check false");
        }

        return false;
    }

    //these methods do not check exclude rules(eum-exclude) and include rules(eum-include) because
    //the rules are probably given for injection but not for bt detection.
    // New setting "enable-new-bt-exclude-logic" controls the behavior:
    // true: by default, exclude http requests for cookies/header injection
    // false: by default, won't exclude http requests for cookies/header injection
    public virtual bool excludeByBTInjectionRules(ICurrentRequestContext crc)
    {
        // Returns true when the request should be excluded from cookie and header injection. The
        // answer comes only from the BT rule arrays.
        if (crc != null && crc.getServletRequest() != null)
        {
            var servletRequest = crc.getServletRequest();

            return requestExcludedByBTInjectionRules(servletRequest);
        }
        else
        {
            if (logger.IsDebugEnabled)
            {
                if (isEnableNewBtExcludeLogic())
                {
                    logger.Debug("No servlet request found and no rules, excluding request for cookies/header injection");
                }
                else
                {
                    logger.Debug("No servlet request found and no rules, not excluding request for cookies/header injection");
                }
            }
            // With no request available, the enable-new-bt-exclude-logic flag, true by default, is
            // returned directly, so such requests are excluded unless the flag is turned off.
            return isEnableNewBtExcludeLogic();
        }
    }

    private bool requestExcludedByBTInjectionRules(ServletRequest servletRequest)
    {
        // The polarity is inverted from checkRules. An exclude match returns true. With include
        // rules present, a match returns false and no match returns true. With no include rules
        // the result is false. The debug messages reuse checkRules' wording.
        if (btExcludeRules != null)
        {
            foreach (ServletMatchRule btExcludeRule in btExcludeRules)
            {
                if (TransactionMatchTypeHelper.matchRule(SERVLET_MATCHER.matchServlet(servletRequest, btExcludeRule, "DOESNOTMATTER")))
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug("exclude rule match, eum enable check false");
                    }
                    return true;
                }
            }
            if (logger.IsDebugEnabled)
            {
                logger.Debug("No exclude rule match, will check include rules");
            }
        }

        if (btIncludeRules != null)
        {
            foreach (ServletMatchRule btIncludeRule in btIncludeRules)
            {
                // Example: btExcludeRules null and btIncludeRules [r1]. A request matching r1 is
                // not excluded, and any other request is excluded.
                if (TransactionMatchTypeHelper.matchRule(SERVLET_MATCHER.matchServlet(servletRequest, btIncludeRule, "DOESNOTMATTER")))
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug("Include rule matches, eum enable check: true");
                    }
                    return false;
                }
            }
            if (logger.IsDebugEnabled)
            {
                logger.Debug("None of the include rules matched, eum enable check: false");
            }
            return true;
        }
        else
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("No include rules, by default, not exclude!");
            }
            return false;
        }
    }

    /// <summary>
    /// Static, so it can be read without the singleton. It returns null until a push supplies an
    /// account name.
    /// </summary>
    public static String getGlobalAccountName()
    {
        return globalAccountName;
    }

    /// <summary>
    /// Per-instance value, so it must be read through the singleton that property changes update.
    /// </summary>
    public virtual int getMaxNumCookiesInResponse()
    {
        return maxNumCookiesInResponse;
    }

    /// <summary>
    /// Also used as the fallback when the cookie-limit property cannot be parsed.
    /// </summary>
    private const int DEFAULT_MAX_NUM_COOKIES_IN_RESPONSE = 15;

    private const bool DEFAULT_ENABLE_ASYNC2_EUM_CONTEXT_LOOKUP = false;

    /// <summary>
    /// Per-instance flag, changed only through the NodeProperty setter below.
    /// </summary>
    private volatile bool enableAsync2EumContextLookup = DEFAULT_ENABLE_ASYNC2_EUM_CONTEXT_LOOKUP;

    private const bool DEFAULT_ENABLE_NEW_BT_EXCLUDE_LOGIC = true;

    private volatile bool enableNewBtExcludeLogic = DEFAULT_ENABLE_NEW_BT_EXCLUDE_LOGIC;

    [NodeProperty(key = "enable-async2-eum-context-lookup", defaultValue = DEFAULT_ENABLE_ASYNC2_EUM_CONTEXT_LOOKUP, description = "Enable async2 eum context lookup in AEumContextInterceptor")]
    public virtual void setEnableAsync2EumContextLookup(bool enableAsync2EumContextLookup)
    {
        this.enableAsync2EumContextLookup = enableAsync2EumContextLookup;
    }

    /// <summary>
    /// Returns the current flag, which starts at the default and then follows the setter.
    /// </summary>
    public virtual bool isDefaultEnableAsync2EumContextLookup()
    {
        return enableAsync2EumContextLookup;
    }

    [NodeProperty(key= "enable-new-bt-exclude-logic", defaultValue= DEFAULT_ENABLE_NEW_BT_EXCLUDE_LOGIC, description= "Enable new bt-exclude logic")]
    public virtual void setEnableNewBtExcludeLogic(bool enableNewBtExcludeLogic)
    {
         this.enableNewBtExcludeLogic = enableNewBtExcludeLogic;
    }

    /// <summary>
    /// Read by excludeByBTInjectionRules when no servlet request is available.
    /// </summary>
    public virtual bool isEnableNewBtExcludeLogic() {
        return enableNewBtExcludeLogic;
    }

    private const bool DEFAULT_ENABLE_EUM_BT_DURATION = false;


    [NodeProperty(key = "enable-eum-bt-duration", defaultValue = DEFAULT_ENABLE_EUM_BT_DURATION, description = "Enable/Disable EUMResponseMarkerInterceptor")]
    public virtual void enableEumBtDuration(bool enableEumBtDuration) {
        if (enableEumBtDuration) {
            logger.Info("Enabling EUM Response Marker rules");
            eumRuleApplier.enableResponseMarkerRules();
        } else {
            logger.Info("Disabling EUM Response Marker rules");
            eumRuleApplier.disableResponseMarkerRules();
        }
    }

}
}
