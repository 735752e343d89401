/*
 * Turns a custom activity XML document into an ActivitiesConfig that holds naming rules, include
 * and exclude string filters, and one producer or consumer configuration for each matching child
 * of the root element. The file, stream and string entry points each build a DOM document and pass
 * it to parseDocument; any exception is logged and turned into a null result. parseDocument reads
 * naming rules and filters first, then all producers, then all consumers. Producer, consumer,
 * correlation, validator and naming parsing all route their data pointers through
 * parseDataGathererConfig, which finishes by filling in defaults. Invalid content throws
 * InvalidActivityXmlConfigException. The only shared state is the static logger and the constant
 * tables.
 */
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.agent.util.xml;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity;
using com.alvirel.ee.transactiondefinition.config;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;
using System;
using System.Collections.Generic;
using System.IO;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
  /// <summary>
  /// Has only static members, so it is never instantiated and keeps no state between calls. Each
  /// parse call builds a new ActivitiesConfig from scratch.
  /// </summary>
  public class CustomActivityXmlConfigParser
  {
    /// <summary>
    /// A single logger under a fixed category name, shared by every static method here. It reports
    /// missing files, parse failures, missing data gatherer names and unknown transformer types.
    /// </summary>
    private static readonly ILogger logger = (ILogger) new LazyLogger("com.alvirel.tm.correlation.customactivity.XmlConfigParser");
    /// <summary>
    /// The canonical lowercase access types. parseAccessType returns these same spellings whatever
    /// case the XML used.
    /// </summary>
    public const string ACCESS_TYPE_METHOD = "method";
    public const string ACCESS_TYPE_FIELD = "field";
    /// <summary>
    /// Element and attribute names that make up the XML format read by this parser.
    /// </summary>
    private const string NAMING_CONFIG = "naming-config";
    private const string NAMING_RULE = "naming-rule";
    private const string ENABLED = "enabled";
    private const string PRIORITY = "priority";
    private const string NAME = "name";
    private const string DATA_GATHERER_TYPE = "data-gatherer-type";
    private const string DATA_MATCH_CONFIG = "data-match-config";
    private const string USER_DEFINED_NAME = "user-defined-name";
    private const string GETTER_CHAIN = "getter-chain";
    private const string POSITION = "position";
    private const string MATCH_TYPE = "match-type";
    private const string INCLUDE_NAME = "include-name";
    private const string EXCLUDE_NAME = "exclude-name";
    private const string PRODUCER = "producer";
    private const string IN_PROCESS = "in-process";
    private const string ACTIVITY_TYPE = "activity-type";
    private const string INSTRUMENTATION = "instrumentation";
    private const string DO_NOT_RESOLVE = "do-not-resolve";
    private const string IDENTIFIER = "identifier";
    private const string IDENTIFIERS = "identifiers";
    private const string CORRELATION = "correlation";
    private const string PAYLOAD_POINTER = "payload-pointer";
    private const string PARAM_TYPES = "param-types";
    private const string ACCESS_METHOD = "access-method";
    private const string ACCESS_TYPE = "access-type";
    private const string PAYLOAD_OPERATION = "payload-operation";
    private const string CONSUMER = "consumer";
    private const string ACTIVITY_PROCESSED_IN_LOOP = "activity-processed-in-loop";
    private const string TRANSFORMER_TYPE = "transformer-type";
    private const string DATA_GATHERER_CONFIG = "data-gatherer-config";
    private const string INCLUDE_PACKAGE = "include-package";
    private const string EXCLUDE_PACKAGE = "exclude-package";
    private const string MATCH_PATTERN = "match-pattern";
    private const string VALIDATOR_CONFIG = "validator-config";
    private const string VALIDATOR = "validator";
    private const string IDENTIFY_TRANSACTION = "identify-transaction";
    private const string ACTIVITY_DEMARCATOR = "activity-demarcator";
    private const string POINTER_TO_PAYLOADCOLLECTION = "pointer-to-payloadcollection";
    private const string POJO_ENTRY = "pojo-entry";
    private const string SPLIT_EXIT = "split-exit";
    private const string FIELD_NAME = "field-name";
    private const string HEADER_KEY = "header-key";
    private const string CLASS_MATCH_TYPE = "class-match-type";
    private const string USE_PAYLOAD = "use-payload";
    private const string CRC_AUTOPURGE = "crc-autopurge-timeout";
    private const string UNKNOWN_DATA_GATHERER_NAME = "unknown-data-gatherer-name";
    /// <summary>
    /// Short transformer names accepted in &lt;transformer-type&gt;. parseDataGathererConfig
    /// compares them case-insensitively and maps each one to a longer internal transformer
    /// constant.
    /// </summary>
    private const string TO_STRING_TRANSFORMER_TYPE = "TO_STRING";
    private const string SIMPLE_CLASS_NAME_TRANSFORMER_TYPE = "SIMPLE_CLASS_NAME";
    private const string GETTER_METHODS_TRANSFORMER_TYPE = "GETTER_METHODS";
    private const string FIELD_NAME_TRANSFORMER_TYPE = "FIELD_NAME";
    private const string USER_DEFINED_NAME_TRANSFORMER_TYPE = "USER_DEFINED_NAME";
    /// <summary>
    /// Short gatherer names accepted in &lt;data-gatherer-type&gt;. Each maps to an internal
    /// gatherer constant, and any other non-empty value is rejected.
    /// </summary>
    private const string INVOKED_DG_TYPE = "INVOKED";
    private const string RETURN_DG_TYPE = "RETURN";
    private const string POSITION_DG_TYPE = "POSITION";
    /// <summary>
    /// Appears only in the warning logged for an unrecognised transformer type, where it lists the
    /// accepted names.
    /// </summary>
    private static readonly string[] TRANSFORMER_TYPES = new string[5]
    {
      "TO_STRING",
      "SIMPLE_CLASS_NAME",
      "GETTER_METHODS",
      "FIELD_NAME",
      "USER_DEFINED_NAME"
    };
    /// <summary>
    /// Appears only in the exception message for an unrecognised data gatherer type.
    /// </summary>
    private static readonly string[] DG_TYPES = new string[3]
    {
      "INVOKED",
      "RETURN",
      "POSITION"
    };

    /// <summary>
    /// Wraps the file name in the agent's File wrapper, loads it as a DOM document and parses it. A
    /// missing file is logged at Info level, because it only means no custom rules apply. Every
    /// other failure is logged at Error level with the exception, and that includes
    /// InvalidActivityXmlConfigException raised by validation. Both cases return null, so callers
    /// must handle a null config.
    /// </summary>
    public static ActivitiesConfig parseXmlFromFile(string fileName)
    {
      try
      {
        return CustomActivityXmlConfigParser.parseDocument(XMLParseUtility.getXmlDocumentFromFile(new AlviRel.Utils.Wrappers.File(fileName)));
      }
      catch (FileNotFoundException ex)
      {
        ILogger logger = CustomActivityXmlConfigParser.logger;
        // The handler receives the literal length and hole count as sizing hints, and it reports
        // through isEnabled whether Info logging is on. The append calls run only when it is on,
        // so a disabled level costs no string building.
        ILogger.InfoLogInterpolatedStringHandler interpolatedStringHandler = new ILogger.InfoLogInterpolatedStringHandler(65, 1, logger, out bool isEnabled);
        if (isEnabled)
        {
          interpolatedStringHandler.AppendFormatted(fileName);
          interpolatedStringHandler.AppendLiteral(" not found. No custom activity correlation rules will be applied.");
        }
        logger.Info(interpolatedStringHandler);
        // A missing file is a normal outcome, so it returns null rather than rethrowing.
        return (ActivitiesConfig) null;
      }
      catch (Exception ex)
      {
        ILogger logger = CustomActivityXmlConfigParser.logger;
        Exception e = ex;
        ILogger.ErrorLogInterpolatedStringHandler interpolatedStringHandler = new ILogger.ErrorLogInterpolatedStringHandler(22, 1, logger, out bool isEnabled);
        if (isEnabled)
        {
          interpolatedStringHandler.AppendLiteral("Error parsing file [");
          interpolatedStringHandler.AppendFormatted(fileName);
          interpolatedStringHandler.AppendLiteral("] ");
        }
        logger.Error(e, interpolatedStringHandler);
      }
      // This point is reached only after the general catch has logged the error.
      return (ActivitiesConfig) null;
    }

    /// <summary>
    /// Follows the same path as the file entry point, but has no separate missing-file case. Every
    /// failure, including validation errors, is logged at Error level and gives null. sourceName is
    /// used only to identify the input in that log message.
    /// </summary>
    public static ActivitiesConfig parseXmlFromStream(InputStream @is, string sourceName)
    {
      try
      {
        return CustomActivityXmlConfigParser.parseDocument(XMLParseUtility.getXmlDocumentFromInputStream(@is));
      }
      catch (Exception ex)
      {
        ILogger logger = CustomActivityXmlConfigParser.logger;
        Exception e = ex;
        ILogger.ErrorLogInterpolatedStringHandler interpolatedStringHandler = new ILogger.ErrorLogInterpolatedStringHandler(51, 1, logger, out bool isEnabled);
        if (isEnabled)
        {
          interpolatedStringHandler.AppendLiteral("Internal error: parsing stream from source named ");
          interpolatedStringHandler.AppendFormatted(sourceName);
          interpolatedStringHandler.AppendLiteral(": ");
        }
        logger.Error(e, interpolatedStringHandler);
      }
      return (ActivitiesConfig) null;
    }

    /// <summary>
    /// Parses XML supplied directly as text. Error handling matches the stream entry point,
    /// including the log wording and the null result.
    /// </summary>
    public static ActivitiesConfig parseXmlFromString(
      string input,
      string sourceName)
    {
      try
      {
        return CustomActivityXmlConfigParser.parseDocument(XMLParseUtility.getXmlDocumentFromString(input));
      }
      catch (Exception ex)
      {
        ILogger logger = CustomActivityXmlConfigParser.logger;
        Exception e = ex;
        ILogger.ErrorLogInterpolatedStringHandler interpolatedStringHandler = new ILogger.ErrorLogInterpolatedStringHandler(51, 1, logger, out bool isEnabled);
        if (isEnabled)
        {
          interpolatedStringHandler.AppendLiteral("Internal error: parsing stream from source named ");
          interpolatedStringHandler.AppendFormatted(sourceName);
          interpolatedStringHandler.AppendLiteral(": ");
        }
        logger.Error(e, interpolatedStringHandler);
      }
      return (ActivitiesConfig) null;
    }

    /// <summary>
    /// Builds the whole ActivitiesConfig from one document, and the order of steps is fixed. It
    /// checks the root element, parses naming rules, then include and exclude filters, then
    /// producers, then consumers. Any InvalidActivityXmlConfigException thrown by a nested parser
    /// stops the whole document; no partial config is returned.
    /// </summary>
    private static ActivitiesConfig parseDocument(Document doc)
    {
      List<ActivityProducerConsumerConfiguration> producerConsumerConfigurations = new List<ActivityProducerConsumerConfiguration>();
      Element documentElement = doc.getDocumentElement();
      if (documentElement == null)
        throw new InvalidActivityXmlConfigException("No activities element found.");
      // Only the first direct <naming-config> child is used. When it has no rules,
      // parseNamingRules substitutes a single default rule.
      CustomActivityNamingRule[] namingRules = CustomActivityXmlConfigParser.parseNamingRules(XMLParseUtility.getFirstDirectChildUnderWithName(documentElement, "naming-config"));
      IList<StringMatch> includes = CustomActivityXmlConfigParser.parseIncludes(documentElement);
      IList<StringMatch> excludes = CustomActivityXmlConfigParser.parseExcludes(documentElement);
      // The include and exclude lists are wrapped in a correlation rules config. It is flagged as
      // the default rules config before it is attached to the result.
      CustomActivityRulesConfig activityRulesConfig = (CustomActivityRulesConfig) new CustomActivityCorrelationRulesConfig(includes, excludes);
      activityRulesConfig.setDefault(true);
      // Only direct children of the root named producer are read. The null check guards against
      // the helper returning no list.
      List<Element> producerElems = XMLParseUtility.getListOfDirectSiblingsUnderWithName(documentElement, "producer");
      if (producerElems != null)
      {
        foreach (Element element in producerElems)
        {
          ActivityProducerConsumerConfiguration consumerConfiguration = CustomActivityXmlConfigParser.parseProducerConfig(element);
          if (consumerConfiguration != null)
            producerConsumerConfigurations.Add(consumerConfiguration);
        }
      }
      // Consumers are appended after all producers, so in the final array every producer precedes
      // every consumer, whatever their order in the XML.
      List<Element> consumerElems = XMLParseUtility.getListOfDirectSiblingsUnderWithName(documentElement, "consumer");
      if (consumerElems != null)
      {
        foreach (Element element in consumerElems)
        {
          ActivityProducerConsumerConfiguration consumerConfiguration = CustomActivityXmlConfigParser.parseConsumerConfig(element);
          if (consumerConfiguration != null)
            producerConsumerConfigurations.Add(consumerConfiguration);
        }
      }
      ActivitiesConfig activitiesConfig = new ActivitiesConfig();
      activitiesConfig.setNamingRules(namingRules);
      activitiesConfig.setRulesConfig(activityRulesConfig);
      // When there are no producers or consumers, the setter is skipped, so that field keeps
      // whatever initial value ActivitiesConfig has.
      if (producerConsumerConfigurations.Count > 0)
        activitiesConfig.setActivityProducerConsumerConfigurations(CollectionHelper.collectionToArray<ActivityProducerConsumerConfiguration>((ICollection<ActivityProducerConsumerConfiguration>) producerConsumerConfigurations, new ActivityProducerConsumerConfiguration[producerConsumerConfigurations.Count]));
      return activitiesConfig;
    }

    /// <summary>
    /// Reads each direct &lt;excludes&gt; child. Its comma-separated filter-value is split, each
    /// part is trimmed, and empty parts are dropped. Every remaining part becomes a StringMatch
    /// with that element's filter-type. For example, filter-value=" a, ,b" gives two matches, "a"
    /// and "b", both with the same match type. An element with an empty or missing filter-value
    /// adds nothing.
    /// </summary>
    private static IList<StringMatch> parseExcludes(Element activitiesElem)
    {
      List<StringMatch> stringMatchList = new List<StringMatch>();
      foreach (Element excludesElem in XMLParseUtility.getListOfDirectSiblingsUnderWithName(activitiesElem, "excludes"))
      {
        ADMap<string, string> attributeMapForElement = XMLParseUtility.getAttributeMapForElement(excludesElem);
        string filterValue = attributeMapForElement.get("filter-value");
        if (StringOperations.isNotEmpty(filterValue))
        {
          // Splits on a comma pattern. Whitespace around the commas is removed afterwards by Trim,
          // not by the split.
          string[] filterValues = StringRegexOperations.Split(filterValue, ",");
          if (filterValues != null)
          {
            foreach (string input in filterValues)
            {
              string stringValue = input.Trim();
              if (StringOperations.isNotEmpty(stringValue))
                stringMatchList.Add(new StringMatch(AgentXMLParseUtility.parseStringMatchType(attributeMapForElement.get("filter-type")), stringValue));
            }
          }
        }
      }
      return (IList<StringMatch>) stringMatchList;
    }

    /// <summary>
    /// Does the same work as parseExcludes for direct &lt;includes&gt; children: split on commas,
    /// trim, drop empties, and give each value the element's filter-type.
    /// </summary>
    private static IList<StringMatch> parseIncludes(Element activitiesElem)
    {
      List<StringMatch> stringMatchList = new List<StringMatch>();
      foreach (Element includesElem in XMLParseUtility.getListOfDirectSiblingsUnderWithName(activitiesElem, "includes"))
      {
        ADMap<string, string> attributeMapForElement = XMLParseUtility.getAttributeMapForElement(includesElem);
        string filterValue = attributeMapForElement.get("filter-value");
        if (StringOperations.isNotEmpty(filterValue))
        {
          string[] filterValues = StringRegexOperations.Split(filterValue, ",");
          if (filterValues != null)
          {
            foreach (string input in filterValues)
            {
              string stringValue = input.Trim();
              if (StringOperations.isNotEmpty(stringValue))
                stringMatchList.Add(new StringMatch(AgentXMLParseUtility.parseStringMatchType(attributeMapForElement.get("filter-type")), stringValue));
            }
          }
        }
      }
      return (IList<StringMatch>) stringMatchList;
    }

    /// <summary>
    /// Builds a producer configuration. Attributes are read first because the later steps depend on
    /// the in-process and split-exit flags. &lt;instrumentation&gt; is required. Correlation is
    /// optional and allows up to two parameter types. A producer that is not in-process must supply
    /// at least one identifier. Split-exit producers store those identifiers directly; the others
    /// get a CustomExitPointDefinition built from them. Each rule violation throws
    /// InvalidActivityXmlConfigException.
    /// </summary>
    private static ActivityProducerConsumerConfiguration parseProducerConfig(
      Element producerElem)
    {
      ActivityProducerConsumerConfiguration consumerConfiguration = new ActivityProducerConsumerConfiguration();
      consumerConfiguration.setActivityProducer(true);
      // Must run before isInProcess and isSplitExit are read below, because those flags are set
      // only here.
      CustomActivityXmlConfigParser.parseAttributesOnProducerConsumerElem(producerElem, consumerConfiguration);
      // Despite its name, consumerElem holds the producer's <instrumentation> child.
      Element consumerElem = XMLParseUtility.getFirstDirectChildUnderWithName(producerElem, "instrumentation");
      if (consumerElem == null)
        throw new InvalidActivityXmlConfigException("<instrumentation> for producer cannot be null");
      POJOMethodDefinition pojoMethodDefinition = CustomActivityXmlConfigParserHelper.parseInstrumentationConfig(consumerElem);
      consumerConfiguration.setInstrumentationConfig(pojoMethodDefinition);
      // A validator config is looked up inside <instrumentation>, not directly under <producer>.
      // It becomes the instrumentation-point validator.
      Element validatorConfigElem = XMLParseUtility.getFirstDirectChildUnderWithName(consumerElem, "validator-config");
      if (validatorConfigElem != null)
      {
        ValidatorConfig validatorConfig = CustomActivityXmlConfigParser.parseValidatorConfig(validatorConfigElem);
        consumerConfiguration.setInstrumentationPointValidatorConfig(validatorConfig);
      }
      Element correlationElem = XMLParseUtility.getFirstDirectChildUnderWithName(producerElem, "correlation");
      if (correlationElem != null)
        consumerConfiguration.setCorrelationConfiguration(CustomActivityXmlConfigParser.parseCorrelationConfiguration(correlationElem, true));
      // In-process producers skip the whole identifiers and exit point step, so they need no
      // <identifiers> unless split-exit is set.
      if (!consumerConfiguration.isInProcess())
      {
        Element identifiersElem = XMLParseUtility.getFirstDirectChildUnderWithName(producerElem, "identifiers");
        List<MethodInvocationDataGathererConfig> identifierConfigs = new List<MethodInvocationDataGathererConfig>();
        if (identifiersElem != null)
        {
          ADMap<string, string> attributeMapForElement = XMLParseUtility.getAttributeMapForElement(identifiersElem);
          // use-payload is read from the <identifiers> element itself, not from the producer, and
          // it defaults to false.
          consumerConfiguration.setUsePayloadForExitCallNaming(StringOperations.safeParseBoolean(attributeMapForElement.get("use-payload"), false));
          List<Element> identifierElems = XMLParseUtility.getListOfDirectSiblingsUnderWithName(identifiersElem, "identifier");
          if (identifierElems != null)
          {
            foreach (Element identifierElem in identifierElems)
            {
              // Each identifier is parsed with the full data gatherer rules, including defaulting.
              // A bad identifier therefore throws before the empty checks below are reached.
              MethodInvocationDataGathererConfig invocationDataGathererConfig = CustomActivityXmlConfigParser.parseDataGathererConfig(identifierElem);
              identifierConfigs.Add(invocationDataGathererConfig);
            }
          }
        }
        // Split-exit producers keep the raw identifier array and get no exit point definition.
        if (consumerConfiguration.isSplitExit())
        {
          if (identifierConfigs.Count == 0)
            throw new InvalidActivityXmlConfigException("<identifiers> cannot be empty when [splitExit=true]");
          consumerConfiguration.setExitIdentifiers(CollectionHelper.collectionToArray<MethodInvocationDataGathererConfig>((ICollection<MethodInvocationDataGathererConfig>) identifierConfigs, new MethodInvocationDataGathererConfig[identifierConfigs.Count]));
        }
        else
        {
          if (identifierConfigs.Count == 0)
            throw new InvalidActivityXmlConfigException("<identifiers> cannot be empty for a CustomExitPointDefinition");
          // Must come after setInstrumentationConfig, because the definition copies the
          // instrumentation method from the configuration.
          CustomExitPointDefinition exitPointDef = CustomActivityXmlConfigParser.createCustomExitPointDef(consumerConfiguration, (IList<MethodInvocationDataGathererConfig>) identifierConfigs);
          consumerConfiguration.setExitPointDefinition(exitPointDef);
        }
      }
      Element payloadCollectionElem = XMLParseUtility.getFirstDirectChildUnderWithName(producerElem, "pointer-to-payloadcollection");
      // This check sits outside the in-process branch, so a split-exit producer needs
      // <pointer-to-payloadcollection> even when it is in-process.
      if (consumerConfiguration.isSplitExit() && payloadCollectionElem == null)
        throw new InvalidActivityXmlConfigException("<pointer-to-payloadcollection> cannot be null when [splitExit=true]");
      if (payloadCollectionElem != null)
      {
        // When present, the pointer is parsed as an ordinary data gatherer, even for producers
        // that are not split-exit.
        MethodInvocationDataGathererConfig invocationDataGathererConfig = CustomActivityXmlConfigParser.parseDataGathererConfig(payloadCollectionElem);
        consumerConfiguration.setPointerToPayloadCollection(invocationDataGathererConfig);
      }
      return consumerConfiguration;
    }

    /// <summary>
    /// Builds an exit point definition from a configuration whose instrumentation config and
    /// activity type are already set. The activity type becomes the exit type, and the name is a
    /// fixed label. The identifiers are copied into an array, and the method definition is wrapped
    /// in a new InstrumentationPoint. The definition id comes from getNewCustomExitDefId on each
    /// call.
    /// </summary>
    private static CustomExitPointDefinition createCustomExitPointDef(
      ActivityProducerConsumerConfiguration config,
      IList<MethodInvocationDataGathererConfig> identifiersConfig)
    {
      CustomExitPointDefinition exitPointDefinition = new CustomExitPointDefinition();
      exitPointDefinition.setType(config.getActivityType());
      exitPointDefinition.setName("Custom Exit Name Def");
      exitPointDefinition.setExitPointIdentifiers(CollectionHelper.collectionToArray<MethodInvocationDataGathererConfig>((ICollection<MethodInvocationDataGathererConfig>) identifiersConfig, new MethodInvocationDataGathererConfig[identifiersConfig.Count]));
      InstrumentationPoint instrumentationPoint = new InstrumentationPoint();
      instrumentationPoint.setMethodDefinition(config.getInstrumentationConfig());
      exitPointDefinition.setId(OOTBCustomExitPoints.getNewCustomExitDefId());
      exitPointDefinition.setInstrumentationPoint(instrumentationPoint);
      return exitPointDefinition;
    }

    /// <summary>
    /// Builds a consumer configuration. &lt;instrumentation&gt; is required, along with an optional
    /// validator inside it. Correlation is optional and allows at most one parameter type. When
    /// activity-demarcator or pojo-entry is set, the correlation section must carry its own
    /// &lt;instrumentation&gt;.
    /// </summary>
    private static ActivityProducerConsumerConfiguration parseConsumerConfig(
      Element consumerElem)
    {
      ActivityProducerConsumerConfiguration consumerConfiguration = new ActivityProducerConsumerConfiguration();
      consumerConfiguration.setActivityProducer(false);
      // Must come before the demarcator and pojo-entry checks below, because those flags are set
      // only here.
      CustomActivityXmlConfigParser.parseAttributesOnProducerConsumerElem(consumerElem, consumerConfiguration);
      Element instrumentationElem = XMLParseUtility.getFirstDirectChildUnderWithName(consumerElem, "instrumentation");
      if (instrumentationElem == null)
        throw new InvalidActivityXmlConfigException("<instrumentation> cannot be empty");
      POJOMethodDefinition pojoMethodDefinition = CustomActivityXmlConfigParserHelper.parseInstrumentationConfig(instrumentationElem);
      consumerConfiguration.setInstrumentationConfig(pojoMethodDefinition);
      Element validatorConfigElem = XMLParseUtility.getFirstDirectChildUnderWithName(instrumentationElem, "validator-config");
      if (validatorConfigElem != null)
      {
        ValidatorConfig validatorConfig = CustomActivityXmlConfigParser.parseValidatorConfig(validatorConfigElem);
        consumerConfiguration.setInstrumentationPointValidatorConfig(validatorConfig);
      }
      Element correlationElem = XMLParseUtility.getFirstDirectChildUnderWithName(consumerElem, "correlation");
      if (correlationElem != null)
        consumerConfiguration.setCorrelationConfiguration(CustomActivityXmlConfigParser.parseCorrelationConfiguration(correlationElem, false));
      // Both checks read the correlation configuration set just above. An activity-demarcator
      // consumer must name a correlation instrumentation method.
      if (consumerConfiguration.isActivityDemarcator() && consumerConfiguration.getCorrelationConfiguration().getInstrumentationConfig() == null)
        throw new InvalidActivityXmlConfigException("<instrumentation> under <correlation> cannot be null when activity-demarcator=true");
      // Applies the same requirement to pojo-entry consumers.
      if (consumerConfiguration.isPojoEntry() && consumerConfiguration.getCorrelationConfiguration().getInstrumentationConfig() == null)
        throw new InvalidActivityXmlConfigException("<instrumentation> under <correlation> cannot be null when pojo-entry=true");
      return consumerConfiguration;
    }

    /// <summary>
    /// Copies the producer and consumer attributes onto the config, each with a default. enabled
    /// defaults to true and priority to 1. activity-type becomes "Custom.Activity" when it is
    /// missing or empty. Every other flag defaults to false. For example, &lt;consumer
    /// pojo-entry="true"&gt; gives enabled true, priority 1, type Custom.Activity, pojoEntry true
    /// and all other flags false.
    /// </summary>
    private static void parseAttributesOnProducerConsumerElem(
      Element producerConsumerElem,
      ActivityProducerConsumerConfiguration config)
    {
      ADMap<string, string> attributeMapForElement = XMLParseUtility.getAttributeMapForElement(producerConsumerElem);
      config.setEnabled(StringOperations.safeParseBoolean(attributeMapForElement.get("enabled"), true));
      config.setPriority(StringOperations.safeParseInteger(attributeMapForElement.get("priority"), 1));
      string input = attributeMapForElement.get("activity-type");
      config.setActivityType(StringOperations.isNotEmpty(input) ? input : "Custom.Activity");
      config.setActivityProcessedInLoop(StringOperations.safeParseBoolean(attributeMapForElement.get("activity-processed-in-loop"), false));
      config.setInProcess(StringOperations.safeParseBoolean(attributeMapForElement.get("in-process"), false));
      config.setDoNotResolve(StringOperations.safeParseBoolean(attributeMapForElement.get("do-not-resolve"), false));
      config.setActivityDemarcator(StringOperations.safeParseBoolean(attributeMapForElement.get("activity-demarcator"), false));
      config.setPojoEntry(StringOperations.safeParseBoolean(attributeMapForElement.get("pojo-entry"), false));
      config.setSplitExit(StringOperations.safeParseBoolean(attributeMapForElement.get("split-exit"), false));
      config.setIdentifyTransaction(StringOperations.safeParseBoolean(attributeMapForElement.get("identify-transaction"), false));
    }

    /// <summary>
    /// Parses a &lt;correlation&gt; block. The optional &lt;instrumentation&gt; carries its own
    /// instrumentation-point validator. &lt;payload-pointer&gt; is required. The optional
    /// &lt;payload-operation&gt; sets the access type, method, field, header key, auto-purge
    /// timeout and parameter types. A validator directly under &lt;correlation&gt; becomes the
    /// correlation-point validator. The producer flag changes only the allowed number of parameter
    /// types.
    /// </summary>
    private static CorrelationConfiguration parseCorrelationConfiguration(
      Element correlationElem,
      bool producer)
    {
      CorrelationConfiguration correlationConfiguration = new CorrelationConfiguration();
      Element instrumentationElem = XMLParseUtility.getFirstDirectChildUnderWithName(correlationElem, "instrumentation");
      if (instrumentationElem != null)
      {
        POJOMethodDefinition pojoMethodDefinition = CustomActivityXmlConfigParserHelper.parseInstrumentationConfig(instrumentationElem);
        correlationConfiguration.setInstrumentationConfig(pojoMethodDefinition);
        Element validatorConfigElem = XMLParseUtility.getFirstDirectChildUnderWithName(instrumentationElem, "validator-config");
        if (validatorConfigElem != null)
        {
          ValidatorConfig validatorConfig = CustomActivityXmlConfigParser.parseValidatorConfig(validatorConfigElem);
          correlationConfiguration.setInstrumentationPointValidatorConfig(validatorConfig);
        }
      }
      Element payloadPointerElem = XMLParseUtility.getFirstDirectChildUnderWithName(correlationElem, "payload-pointer");
      // Every correlation block must point at its payload, for producers and consumers alike.
      if (payloadPointerElem == null)
        throw new InvalidActivityXmlConfigException("<payload-pointer> cannot be null");
      MethodInvocationDataGathererConfig invocationDataGathererConfig = CustomActivityXmlConfigParser.parseDataGathererConfig(payloadPointerElem);
      correlationConfiguration.setPayloadPointerConfig(invocationDataGathererConfig);
      Element payloadOperationElem = XMLParseUtility.getFirstDirectChildUnderWithName(correlationElem, "payload-operation");
      if (payloadOperationElem != null)
      {
        string accessTypeStr = XMLParseUtility.getTextForTagForElement(payloadOperationElem, "access-type");
        // Once <payload-operation> is present, access-type must match method or field
        // case-insensitively, or parsing throws.
        correlationConfiguration.setAccessType(CustomActivityXmlConfigParser.parseAccessType(accessTypeStr));
        string accessMethod = XMLParseUtility.getTextForTagForElement(payloadOperationElem, "access-method");
        correlationConfiguration.setAccessMethod(accessMethod);
        string fieldName = XMLParseUtility.getTextForTagForElement(payloadOperationElem, "field-name");
        correlationConfiguration.setFieldName(fieldName);
        // Only a non-negative result is applied, so a negative value leaves the configuration's
        // own timeout unchanged.
        long autoPurgeTimeout = XMLParseUtility.safeParseLongValue(payloadOperationElem, "crc-autopurge-timeout");
        if (autoPurgeTimeout >= 0L)
          correlationConfiguration.setCrcAutoPurgeTimeout(autoPurgeTimeout);
        string headerKey = XMLParseUtility.getTextForTagForElement(payloadOperationElem, "header-key");
        correlationConfiguration.setHeaderKey(headerKey);
        string paramTypes = XMLParseUtility.getTextForTagForElement(payloadOperationElem, "param-types");
        // param-types is split on commas into type names. The names are then resolved to classes,
        // which the length checks below use.
        correlationConfiguration.setTypes(StringOperations.parseCommaSeparatedStringToArray(paramTypes));
        correlationConfiguration.setParamClasses(InstrumentationPointUtil.getParamClasses(correlationConfiguration.getTypes()));
        // Only upper limits are applied: a producer may have at most two types and a consumer at
        // most one. For example, a producer with "java.lang.String,java.lang.Object,int" resolves
        // three classes and throws. When no classes are resolved, both checks are skipped.
        if (correlationConfiguration.getParamClasses() != null)
        {
          if (producer && correlationConfiguration.getParamClasses().Length > 2)
            throw new InvalidActivityXmlConfigException("<param-types> must contain atleast 1 and utmost 2 types for a producer. Ex: setCorrelationMetadata(java.lang.Object metaData). Found :  " + paramTypes);
          if (!producer && correlationConfiguration.getParamClasses().Length > 1)
            throw new InvalidActivityXmlConfigException("<param-types> must contain utmost 1 type for a consumer. Ex: getCorrelationMetadata(), ConcurrentHashMap.get(java.lang.Object). Found : " + paramTypes);
        }
      }
      // This validator-config sits directly under <correlation>, separate from the one inside its
      // <instrumentation>. It sets a different validator on the configuration.
      Element validatorConfigElem1 = XMLParseUtility.getFirstDirectChildUnderWithName(correlationElem, "validator-config");
      if (validatorConfigElem1 != null)
      {
        ValidatorConfig validatorConfig = CustomActivityXmlConfigParser.parseValidatorConfig(validatorConfigElem1);
        correlationConfiguration.setCorrelationPointValidatorConfig(validatorConfig);
      }
      return correlationConfiguration;
    }

    /// <summary>
    /// Compares case-insensitively against the two access types and returns the canonical lowercase
    /// spelling. For example, "FIELD" returns "field", and any other value throws with the
    /// offending text in the message.
    /// </summary>
    private static string parseAccessType(string accessType)
    {
      if (StringOperations.eqIgnoresCase("method", accessType))
        return "method";
      if (StringOperations.eqIgnoresCase("field", accessType))
        return "field";
      throw new InvalidActivityXmlConfigException("Invalid access-type : " + accessType);
    }

    /// <summary>
    /// Sorts each &lt;validator&gt; into one of two lists. A non-empty match-type makes it a data
    /// match condition, and match-type wins when both attributes are present. Otherwise, a
    /// non-empty class-match-type makes it a class match condition. An element with neither
    /// attribute is skipped silently. Either kind may carry an optional &lt;data-match-config&gt;,
    /// parsed as a data gatherer. Each array is set only when its list is non-empty.
    /// </summary>
    private static ValidatorConfig parseValidatorConfig(
      Element validatorConfigElem)
    {
      ValidatorConfig validatorConfig = new ValidatorConfig();
      List<ClassMatchCondition> classMatchConditionList = new List<ClassMatchCondition>();
      List<MethodInvocationDataMatchCondition> dataMatchConditionList = new List<MethodInvocationDataMatchCondition>();
      List<Element> validatorElems = XMLParseUtility.getListOfDirectSiblingsUnderWithName(validatorConfigElem, "validator");
      if (validatorElems != null)
      {
        foreach (Element dataMatchConditionElem in validatorElems)
        {
          MethodInvocationDataMatchCondition dataMatchCondition = new MethodInvocationDataMatchCondition();
          ADMap<string, string> attributeMapForElement = XMLParseUtility.getAttributeMapForElement(dataMatchConditionElem);
          string matchType = attributeMapForElement.get("match-type");
          string classMatchType = attributeMapForElement.get("class-match-type");
          string matchPattern = attributeMapForElement.get("match-pattern");
          if (StringOperations.isNotEmpty(matchType))
          {
            // match-pattern is passed through unchecked, so it may be null when the attribute is
            // absent.
            dataMatchCondition.setMatch(new StringMatch(AgentXMLParseUtility.parseStringMatchType(matchType), matchPattern));
            Element dataMatchConfigElem = XMLParseUtility.getFirstDirectChildUnderWithName(dataMatchConditionElem, "data-match-config");
            if (dataMatchConfigElem != null)
              dataMatchCondition.setMethodDataGathererConfig(CustomActivityXmlConfigParser.parseDataGathererConfig(dataMatchConfigElem));
            dataMatchConditionList.Add(dataMatchCondition);
          }
          else
          {
            if (StringOperations.isEmpty(classMatchType))
              continue;
            // The class match type is parsed by the helper's POJO match type parser, not by the
            // string match type parser used for data matches.
            ClassMatchCondition classMatchCondition = new ClassMatchCondition(CustomActivityXmlConfigParserHelper.parsePOJOMatchType(classMatchType), matchPattern);
            Element dataMatchConfigElem = XMLParseUtility.getFirstDirectChildUnderWithName(dataMatchConditionElem, "data-match-config");
            if (dataMatchConfigElem != null)
            {
              MethodInvocationDataGathererConfig invocationDataGathererConfig = CustomActivityXmlConfigParser.parseDataGathererConfig(dataMatchConfigElem);
              classMatchCondition.setDataGathererConfig(invocationDataGathererConfig);
            }
            classMatchConditionList.Add(classMatchCondition);
          }
        }
      }
      // An empty list leaves the validator's data conditions unset rather than setting an empty
      // array.
      if (dataMatchConditionList.Count > 0)
        validatorConfig.setDataMatchConditions(CollectionHelper.collectionToArray<MethodInvocationDataMatchCondition>((ICollection<MethodInvocationDataMatchCondition>) dataMatchConditionList, new MethodInvocationDataMatchCondition[dataMatchConditionList.Count]));
      if (classMatchConditionList.Count > 0)
        validatorConfig.setClassMatchConditions(CollectionHelper.collectionToArray<ClassMatchCondition>((ICollection<ClassMatchCondition>) classMatchConditionList, new ClassMatchCondition[classMatchConditionList.Count]));
      return validatorConfig;
    }

    /// <summary>
    /// Builds one naming rule per direct &lt;naming-rule&gt; child of the naming config. Each rule
    /// takes a priority (default 1), an optional payload pointer, and include and exclude matches
    /// for packages and names. When no rules are found, the result holds exactly one default rule,
    /// so it is never empty.
    /// </summary>
    private static CustomActivityNamingRule[] parseNamingRules(
      Element namingConfigElem)
    {
      List<CustomActivityNamingRule> customActivityNamingRuleList = new List<CustomActivityNamingRule>();
      List<Element> ruleElems = XMLParseUtility.getListOfDirectSiblingsUnderWithName(namingConfigElem, "naming-rule");
      if (ruleElems != null)
      {
        foreach (Element ruleElem in ruleElems)
        {
          CustomActivityNamingRule namingRule = new CustomActivityNamingRule();
          ADMap<string, string> attributeMapForElement = XMLParseUtility.getAttributeMapForElement(ruleElem);
          // Guards against the helper returning no attribute map. In that case priority keeps the
          // rule's own default.
          if (attributeMapForElement != null)
            namingRule.setPriority(StringOperations.safeParseInteger(attributeMapForElement.get("priority"), 1));
          Element dataGathererConfigElem = XMLParseUtility.getFirstDirectChildUnderWithName(ruleElem, "data-gatherer-config");
          // When the rule has no <data-gatherer-config> child, this element is null and the
          // payload pointer is left unset.
          if (dataGathererConfigElem != null)
          {
            MethodInvocationDataGathererConfig invocationDataGathererConfig = CustomActivityXmlConfigParser.parseDataGathererConfig(dataGathererConfigElem);
            namingRule.setPayloadPointerConfig(invocationDataGathererConfig);
          }
          // The four match arrays are read from child elements of the given names and stored as
          // returned by parseStringMatches.
          StringMatch[] includePackages = AgentXMLParseUtility.parseStringMatches(ruleElem, "include-package");
          namingRule.setIncludePackagesConfig(includePackages);
          StringMatch[] excludePackages = AgentXMLParseUtility.parseStringMatches(ruleElem, "exclude-package");
          namingRule.setExcludePackagesConfig(excludePackages);
          StringMatch[] includeNames = AgentXMLParseUtility.parseStringMatches(ruleElem, "include-name");
          namingRule.setIncludeNames(includeNames);
          StringMatch[] excludeNames = AgentXMLParseUtility.parseStringMatches(ruleElem, "exclude-name");
          namingRule.setExcludeNames(excludeNames);
          customActivityNamingRuleList.Add(namingRule);
        }
      }
      // An empty or missing naming config still yields a usable rule set.
      if (customActivityNamingRuleList.Count == 0)
        customActivityNamingRuleList.Add(CustomActivityXmlConfigParser.defaultNamingRule());
      return CollectionHelper.collectionToArray<CustomActivityNamingRule>((ICollection<CustomActivityNamingRule>) customActivityNamingRuleList, new CustomActivityNamingRule[customActivityNamingRuleList.Count]);
    }

    /// <summary>
    /// Builds the fallback naming rule. Its payload pointer uses the invoked-object gatherer with
    /// the simple-class-name transformer. It is flagged as the default rule and sets no priority or
    /// package and name filters.
    /// </summary>
    private static CustomActivityNamingRule defaultNamingRule()
    {
      CustomActivityNamingRule activityNamingRule = new CustomActivityNamingRule();
      MethodInvocationDataGathererConfig invocationDataGathererConfig = new MethodInvocationDataGathererConfig();
      invocationDataGathererConfig.setGathererType("INVOKED_OBJECT_GATHERER_TYPE");
      ObjectDataTransformer objectDataTransformer = new ObjectDataTransformer("SIMPLE_CLASS_NAME_OBJECT_DATA_TRANSFORMER_TYPE");
      invocationDataGathererConfig.setObjectDataTransformer(objectDataTransformer);
      activityNamingRule.setPayloadPointerConfig(invocationDataGathererConfig);
      activityNamingRule.setDefaultRule(true);
      return activityNamingRule;
    }

    /// <summary>
    /// Reads one data gatherer element into a config with a new transformer attached. Unlike the
    /// other parsers, it is visible outside this class. Missing tags are not errors. The name
    /// defaults with a warning, and an unknown transformer type only warns. An unknown gatherer
    /// type or a negative position throws. Defaults are filled in last, after every tag has been
    /// read.
    /// </summary>
    protected internal static MethodInvocationDataGathererConfig parseDataGathererConfig(
      Element dataGathererConfigElem)
    {
      MethodInvocationDataGathererConfig invocationDataGathererConfig = new MethodInvocationDataGathererConfig();
      ObjectDataTransformer objectDataTransformer = new ObjectDataTransformer();
      invocationDataGathererConfig.setObjectDataTransformer(objectDataTransformer);
      // The check below is for null only. The name comes from an attribute on the element, not
      // from a child tag.
      string name = XMLParseUtility.getAttributeMapForElement(dataGathererConfigElem).get("name");
      if (name == null)
      {
        string tagName = dataGathererConfigElem.getTagName();
        ILogger logger = CustomActivityXmlConfigParser.logger;
        ILogger.WarnLogInterpolatedStringHandler interpolatedStringHandler = new ILogger.WarnLogInterpolatedStringHandler(40, 3, logger, out bool isEnabled);
        if (isEnabled)
        {
          interpolatedStringHandler.AppendLiteral("'");
          interpolatedStringHandler.AppendFormatted(tagName);
          interpolatedStringHandler.AppendLiteral("/");
          interpolatedStringHandler.AppendFormatted("name");
          interpolatedStringHandler.AppendLiteral("' is not set. Will use '");
          interpolatedStringHandler.AppendFormatted("unknown-data-gatherer-name");
          interpolatedStringHandler.AppendLiteral("' as a default");
        }
        logger.Warn(interpolatedStringHandler);
        name = "unknown-data-gatherer-name";
      }
      invocationDataGathererConfig.setName(name);
      // INVOKED, RETURN and POSITION map case-insensitively to the internal gatherer constants. An
      // empty or missing tag leaves the gatherer type unset so checkAndSetUpDefaultValues can
      // choose one.
      string gathererType = XMLParseUtility.getTextForTagForElement(dataGathererConfigElem, "data-gatherer-type");
      if (StringOperations.eqIgnoresCase(gathererType, "INVOKED"))
        invocationDataGathererConfig.setGathererType("INVOKED_OBJECT_GATHERER_TYPE");
      else if (StringOperations.eqIgnoresCase(gathererType, "RETURN"))
        invocationDataGathererConfig.setGathererType("RETURN_VALUE_GATHERER_TYPE");
      else if (StringOperations.eqIgnoresCase(gathererType, "POSITION"))
        invocationDataGathererConfig.setGathererType("POSITION_GATHERER_TYPE");
      // Only a value that was given but matched no known name is rejected. For example, "invoked"
      // is accepted, while "CALLER" throws.
      if (StringOperations.isNotEmpty(gathererType) && StringOperations.isEmpty(invocationDataGathererConfig.getGathererType()))
        throw new InvalidActivityXmlConfigException("Invalid 'data-gatherer-type' = [" + gathererType + "]. Must be of type " + ArrayUtils.arrayFriendlyToString((object[]) CustomActivityXmlConfigParser.DG_TYPES));
      // field-name and user-defined-name are stored as read, with no validation. The default rules
      // below then test whether they are empty.
      string fieldName = XMLParseUtility.getTextForTagForElement(dataGathererConfigElem, "field-name");
      objectDataTransformer.setFieldName(fieldName);
      string userDefinedName = XMLParseUtility.getTextForTagForElement(dataGathererConfigElem, "user-defined-name");
      objectDataTransformer.setUserDefinedName(userDefinedName);
      string getterChain = XMLParseUtility.getTextForTagForElement(dataGathererConfigElem, "getter-chain");
      // Getter methods are set only for a non-empty chain. Otherwise they stay null, and that null
      // is what the default checks look for.
      if (StringOperations.isNotEmpty(getterChain))
        objectDataTransformer.setObjectStateGetterMethods(ReflectionUtility.parseGetterChainMethods(getterChain));
      string positionValue = XMLParseUtility.getTextForTagForElement(dataGathererConfigElem, "position");
      if (StringOperations.isNotEmpty(positionValue))
      {
        // Only runs when <position> is non-empty; -1 is the fallback passed to the parser. A
        // negative result throws. For example, "-3" parses to -3 and is rejected, while "0" sets
        // position 0.
        int position = StringOperations.safeParseInteger(positionValue, -1);
        if (position < 0)
          throw new InvalidActivityXmlConfigException("Invalid <position> value : " + position.ToString());
        invocationDataGathererConfig.setPosition(position);
      }
      // Unlike the gatherer type, an unknown transformer type does not throw. It logs a warning
      // and leaves the transformer type unset, so the defaults below may still fill it in.
      string transformerType = XMLParseUtility.getTextForTagForElement(dataGathererConfigElem, "transformer-type");
      if (StringOperations.isNotEmpty(transformerType))
      {
        if (StringOperations.eqIgnoresCase("TO_STRING", transformerType))
          objectDataTransformer.setTransformerType("TO_STRING_OBJECT_DATA_TRANSFORMER_TYPE");
        else if (StringOperations.eqIgnoresCase("SIMPLE_CLASS_NAME", transformerType))
          objectDataTransformer.setTransformerType("SIMPLE_CLASS_NAME_OBJECT_DATA_TRANSFORMER_TYPE");
        else if (StringOperations.eqIgnoresCase("GETTER_METHODS", transformerType))
          objectDataTransformer.setTransformerType("GETTER_METHODS_OBJECT_DATA_TRANSFORMER_TYPE");
        else if (StringOperations.eqIgnoresCase("FIELD_NAME", transformerType))
          objectDataTransformer.setTransformerType("FIELD_NAME_OBJECT_DATA_TRANSFORMER_TYPE");
        else if (StringOperations.eqIgnoresCase("USER_DEFINED_NAME", transformerType))
        {
          objectDataTransformer.setTransformerType("USER_DEFINED_NAME_OBJECT_DATA_TRANSFORMER_TYPE");
        }
        else
        {
          ILogger logger = CustomActivityXmlConfigParser.logger;
          ILogger.WarnLogInterpolatedStringHandler interpolatedStringHandler = new ILogger.WarnLogInterpolatedStringHandler(35, 3, logger, out bool isEnabled);
          if (isEnabled)
          {
            interpolatedStringHandler.AppendLiteral("Unknown '");
            interpolatedStringHandler.AppendFormatted("transformer-type");
            interpolatedStringHandler.AppendLiteral("' = [");
            interpolatedStringHandler.AppendFormatted(transformerType);
            interpolatedStringHandler.AppendLiteral("]. Valid entries are ");
            interpolatedStringHandler.AppendFormatted(ArrayUtils.arrayFriendlyToString((object[]) CustomActivityXmlConfigParser.TRANSFORMER_TYPES));
          }
          logger.Warn(interpolatedStringHandler);
        }
      }
      // Runs last, because it inspects every field set above to decide which defaults apply.
      CustomActivityXmlConfigParser.checkAndSetUpDefaultValues(invocationDataGathererConfig);
      return invocationDataGathererConfig;
    }

    /// <summary>
    /// Fills in gatherer and transformer settings when the XML gives only a minimal pointer. Every
    /// branch needs the getter methods to be null, the transformer type empty and the position not
    /// negative. With a field name and nothing else set, it uses invoked object, getter methods and
    /// ["this"]. With a position alone, it uses position, getter methods and ["this"]. With a
    /// user-defined name alone, it uses invoked object with the same transformer. A RETURN gatherer
    /// alone gets getter methods and ["this"].
    /// </summary>
    private static void checkAndSetUpDefaultValues(
      MethodInvocationDataGathererConfig midg)
    {
      if (StringOperations.isNotEmpty(midg.getObjectDataTransformer().getFieldName()))
      {
        // Any explicitly set gatherer type, transformer, user-defined name or getter chain, or a
        // negative position, leaves the config untouched.
        if (!StringOperations.isEmpty(midg.getGathererType()) || !StringOperations.isEmpty(midg.getObjectDataTransformer().getTransformerType()) || !StringOperations.isEmpty(midg.getObjectDataTransformer().getUserDefinedName()) || midg.getObjectDataTransformer().getObjectStateGetterMethods() != null || midg.getPosition() < 0)
          return;
        CustomActivityXmlConfigParser.logger.Info("Found only <field-name> set. Will default to 'INVOKED' for gathererType and 'this' for getter-chain");
        midg.setGathererType("INVOKED_OBJECT_GATHERER_TYPE");
        midg.getObjectDataTransformer().setTransformerType("GETTER_METHODS_OBJECT_DATA_TRANSFORMER_TYPE");
        midg.getObjectDataTransformer().setObjectStateGetterMethods(new string[1]
        {
          "this"
        });
      }
      else
      {
        // Applies when nothing besides a non-negative position is set: the value at that position
        // becomes the gathered object itself.
        if (midg.getPosition() >= 0 && StringOperations.isEmpty(midg.getGathererType()) && StringOperations.isEmpty(midg.getObjectDataTransformer().getTransformerType()) && StringOperations.isEmpty(midg.getObjectDataTransformer().getUserDefinedName()) && midg.getObjectDataTransformer().getObjectStateGetterMethods() == null && StringOperations.isEmpty(midg.getObjectDataTransformer().getFieldName()))
        {
          midg.setGathererType("POSITION_GATHERER_TYPE");
          midg.getObjectDataTransformer().setTransformerType("GETTER_METHODS_OBJECT_DATA_TRANSFORMER_TYPE");
          midg.getObjectDataTransformer().setObjectStateGetterMethods(new string[1]
          {
            "this"
          });
        }
        // Cannot run after the position branch has fired, because that branch sets a transformer
        // type. It also cannot fire alongside it, because the two need opposite user-defined-name
        // states.
        if (StringOperations.isNotEmpty(midg.getObjectDataTransformer().getUserDefinedName()) && StringOperations.isEmpty(midg.getGathererType()) && StringOperations.isEmpty(midg.getObjectDataTransformer().getTransformerType()) && midg.getObjectDataTransformer().getObjectStateGetterMethods() == null && StringOperations.isEmpty(midg.getObjectDataTransformer().getFieldName()) && midg.getPosition() >= 0)
        {
          midg.setGathererType("INVOKED_OBJECT_GATHERER_TYPE");
          midg.getObjectDataTransformer().setObjectStateGetterMethods(new string[1]
          {
            "this"
          });
          midg.getObjectDataTransformer().setTransformerType("GETTER_METHODS_OBJECT_DATA_TRANSFORMER_TYPE");
        }
        // Returns unless the gatherer is RETURN and nothing else is set. For example,
        // <data-gatherer-type>RETURN</data-gatherer-type> alone ends with getter chain ["this"]
        // and the getter-methods transformer, provided the position is not negative.
        if (!StringOperations.eqIgnoresCase("RETURN_VALUE_GATHERER_TYPE", midg.getGathererType()) || !StringOperations.isEmpty(midg.getObjectDataTransformer().getFieldName()) || !StringOperations.isEmpty(midg.getObjectDataTransformer().getTransformerType()) || !StringOperations.isEmpty(midg.getObjectDataTransformer().getUserDefinedName()) || midg.getObjectDataTransformer().getObjectStateGetterMethods() != null || midg.getPosition() < 0)
          return;
        midg.getObjectDataTransformer().setObjectStateGetterMethods(new string[1]
        {
          "this"
        });
        midg.getObjectDataTransformer().setTransformerType("GETTER_METHODS_OBJECT_DATA_TRANSFORMER_TYPE");
      }
    }
  }
}
