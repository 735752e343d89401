/*
 * Converts stored agent configuration XML into controller DTOs: custom loggers, custom exit
 * points, service endpoints and data gatherers, along with the method definitions, match
 * conditions and string matches inside them. The top-level methods call the lower ones. For
 * example, deserializeCustomExitPointDefinition reaches deserializePojoMethodDefinition through
 * deserializeInstrumentationPoint, and from there deserializeStringMatch for each match condition.
 * Child sections are found with the XmlNode indexer, which returns the first child element of that
 * name or null. List methods turn a null node into an empty array, while single-object methods
 * index into their node and so need it present. Scalar attributes go through
 * ConfigurationUtils.safeGetAttrValue and Convert, so a null value becomes 0 or false and an
 * unparsable string throws FormatException.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.serviceendpoint;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using com.alvirel.ee.transactiondefinition.config.xml;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.asp;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.jms;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.poco;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.remoting;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.wcf;
using com.alvirel.ee.transactiondefinition.config.xml.dotnet.webservices;
using com.alvirel.ee.transactiondefinition.config.xml.webservices;
using com.alvirel.ee.util.enums;
using com.alvirel.org.w3c.dom;


namespace AlviRel.Coordinator.InstrumentationConfiguration
{
    /// <summary>
    /// Utility to deserialize configuration
    /// </summary>
    public class DtoXmlDeserializer : AppAgentConfigTagNames
    {
        /// <summary>
        /// The method definition comes from the first POJO_METHOD_DEFINITION child. If that child
        /// is absent, deserializePojoMethodDefinition receives null and throws once it indexes into
        /// it.
        /// </summary>
        internal static CustomLoggerDefinition deserializeCustomLoggerDefinition(XmlNode customLoggerNode)
        {
            CustomLoggerDefinition customLoggerDef = new CustomLoggerDefinition();

            customLoggerDef.setId(Convert.ToInt32(ConfigurationUtils.safeGetAttrValue(customLoggerNode, "id")));

            customLoggerDef.setName(ConfigurationUtils.safeGetAttrValue(customLoggerNode, NAME));

            customLoggerDef.setDisable(Convert.ToBoolean(ConfigurationUtils.safeGetAttrValue(customLoggerNode, DISABLE)));
            customLoggerDef.setMethodParamExceptionIndex(System.Convert.ToInt32(ConfigurationUtils.safeGetAttrValue(customLoggerNode, METHOD_PARAM_EXCEPTION_INDEX)));
            customLoggerDef.setDefinition(DtoXmlDeserializer.deserializePojoMethodDefinition(customLoggerNode[POJO_METHOD_DEFINITION]));

            return customLoggerDef;
        }

        /// <summary>
        /// Returns only the method definition found in the node's POJO_METHOD_DEFINITION child; the
        /// node's own id is not read.
        /// </summary>
        internal static POJOMethodDefinition deserializePojoDataGathererConfig(XmlNode dgcNode)
        {
            return deserializePojoMethodDefinition(dgcNode[POJO_METHOD_DEFINITION]);
        }

        /// <summary>
        /// The id is parsed as Int32 even though CustomExitPointConfiguration keys on long, so an
        /// id outside the Int32 range throws OverflowException here. The INSTRUMENTATION_POINT
        /// child must be present, while a missing EXIT_POINT_IDENTIFIERS child yields an empty
        /// array.
        /// </summary>
        internal static CustomExitPointDefinition deserializeCustomExitPointDefinition(XmlNode node)
        {
            CustomExitPointDefinition dto = new CustomExitPointDefinition();

            dto.setId(Convert.ToInt32(ConfigurationUtils.safeGetAttrValue(node, "id")));
            dto.setName(ConfigurationUtils.safeGetAttrValue(node, NAME));
            dto.setInstrumentationPoint(DtoXmlDeserializer.deserializeInstrumentationPoint(node[INSTRUMENTATION_POINT]));
            dto.setExitPointIdentifiers(DtoXmlDeserializer.deserializeMethodInvocationDataGatherers(node[EXIT_POINT_IDENTIFIERS]));
            dto.setEnabled(Convert.ToBoolean(ConfigurationUtils.safeGetAttrValue(node, ENABLED)));
            dto.setType(ConfigurationUtils.safeGetAttrValue(node, TYPE));

            return dto;
        }

        /// <summary>
        /// Builds a service endpoint DTO whose match rule is read from the node's first child by a
        /// parser chosen from the entry point type.
        /// </summary>
        internal static ServiceEndpointDefinition deserializeServiceEndpointDefinition(XmlNode node)
        {
            ServiceEndpointDefinition dto = new ServiceEndpointDefinition();

            dto.setId(Convert.ToInt32(ConfigurationUtils.safeGetAttrValue(node, "id")));
            dto.setName(ConfigurationUtils.safeGetAttrValue(node, NAME));
            dto.setVersion(Convert.ToInt32(ConfigurationUtils.safeGetAttrValue(node, SERVER_VERSION)));

            string type = ConfigurationUtils.safeGetAttrValue(node, ENTRY_POINT_TYPE);
            // Enum.Parse here is case-sensitive. It throws when the attribute is missing or names
            // no member, e.g. "POCO" parses but "poco" does not.
            TransactionEntryPointType epType = (TransactionEntryPointType)Enum.Parse(typeof(TransactionEntryPointType), type);
            dto.setEntryPointType(epType);

            // With no children the adapter wraps null. Otherwise the first child node must be an
            // element, since a text or comment node fails the cast with InvalidCastException.
            XmlElement element = null;
            if (node.ChildNodes.Count > 0)
            {
                element = (XmlElement)node.ChildNodes[0];
            }

            Element elementAdapter = new Element(element);

            IMatchPointRule rule = null;
            // Each supported entry point type gets its own parser, and all of them receive the
            // same adapter.
            switch (epType)
            {
                case TransactionEntryPointType.ASP_DOTNET:
                    ASPDotNetMatchRuleParser aspDotNetMatchRuleParser = new ASPDotNetMatchRuleParser();
                    rule = aspDotNetMatchRuleParser.parseMatchRule(elementAdapter);
                    break;
                case TransactionEntryPointType.POCO:
                    POCOMatchRuleParser pocoMatchRuleParser = new POCOMatchRuleParser();
                    rule = pocoMatchRuleParser.parseMatchRule(elementAdapter);
                    break;
                case TransactionEntryPointType.DOTNET_REMOTING:
                    DotNetRemotingMatchRuleParser dotnetRemotingRuleParser = new DotNetRemotingMatchRuleParser();
                    rule = dotnetRemotingRuleParser.parseMatchRule(elementAdapter);
                    break;
                case TransactionEntryPointType.WCF:
                    WCFMatchRuleParser wcfRuleParser = new WCFMatchRuleParser();
                    rule = wcfRuleParser.parseMatchRule(elementAdapter);
                    break;
                case TransactionEntryPointType.WEB_SERVICE:
                    WebServiceMatchRuleParser webServiceMatchRuleParser = new WebServiceMatchRuleParser();
                    rule = webServiceMatchRuleParser.parseMatchRule(elementAdapter);
                    break;
                case TransactionEntryPointType.ASP_DOTNET_WEB_SERVICE:
                    ASPDotNetWebserviceMatchRuleParser aspDotNetWebserviceMatchRuleParser = new ASPDotNetWebserviceMatchRuleParser();
                    rule = aspDotNetWebserviceMatchRuleParser.parseMatchRule(elementAdapter);
                    break;
                case TransactionEntryPointType.DOTNET_JMS:
                    DotNetMessageMatchRuleParser dotnetMessageMatchRuleParser = new DotNetMessageMatchRuleParser();
                    rule = dotnetMessageMatchRuleParser.parseMatchRule(elementAdapter);
                    break;
                // Any other entry point type returns null instead of a DTO, before the entity
                // attributes are read, so callers get null rather than a partly filled object.
                default:
                    return null;
            }
            dto.setMatchPointRule(rule);

            // The attached entity combines ENTITY_TYPE, parsed by member name like the entry point
            // type, with ENTITY_ID read as a 64-bit number.
            EntityType entityType = (EntityType)Enum.Parse(typeof(EntityType), ConfigurationUtils.safeGetAttrValue(node, ENTITY_TYPE));
            Int64 entityId = Convert.ToInt64(ConfigurationUtils.safeGetAttrValue(node, ENTITY_ID));
            dto.setAttachedEntity(new EntityDefinition(entityType, entityId));

            return dto;
        }

        /// <summary>
        /// Each child node, not only elements, becomes one gatherer config in document order. A
        /// null node yields an empty array, never null.
        /// </summary>
        internal static MethodInvocationDataGathererConfig[] deserializeMethodInvocationDataGatherers(XmlNode node)
        {
            List<MethodInvocationDataGathererConfig> configs = new List<MethodInvocationDataGathererConfig>();

            if (node != null)
            {
                foreach (XmlNode invocationDataGathererNode in node.ChildNodes)
                {
                    MethodInvocationDataGathererConfig config = DtoXmlDeserializer.deserializeSingleMethodInvocationDataGathererConfig(invocationDataGathererNode);
                    configs.Add(config);
                }
            }

            return configs.ToArray();
        }

        /// <summary>
        /// Gatherer type, name, return-value flag and position come from attributes; the
        /// transformer comes from the OBJECT_DATA_TRANSFORMER child.
        /// </summary>
        internal static MethodInvocationDataGathererConfig deserializeSingleMethodInvocationDataGathererConfig(XmlNode node)
        {
            MethodInvocationDataGathererConfig conf = new MethodInvocationDataGathererConfig();

            conf.setGathererType(ConfigurationUtils.safeGetAttrValue(node, GATHERER_TYPE));
            conf.setName(ConfigurationUtils.safeGetAttrValue(node, NAME));
            conf.setReturnValue(Convert.ToBoolean(ConfigurationUtils.safeGetAttrValue(node, RETURN_VALUE)));
            conf.setPosition(Convert.ToInt32(ConfigurationUtils.safeGetAttrValue(node, POSITION)));
            conf.setObjectDataTransformer(DtoXmlDeserializer.deserializeObjectDataTransformer(node[OBJECT_DATA_TRANSFORMER]));

            return conf;
        }

        /// <summary>
        /// The getter method names are read from a child element. Field name and user-defined name
        /// are read through literal attribute names instead of tag constants.
        /// </summary>
        internal static ObjectDataTransformer deserializeObjectDataTransformer(XmlNode node)
        {
            ObjectDataTransformer transformer = new ObjectDataTransformer();

            transformer.setTransformerType(ConfigurationUtils.safeGetAttrValue(node, TRANSFORMER_TYPE));
            transformer.setUseToString(Convert.ToBoolean(ConfigurationUtils.safeGetAttrValue(node, USE_TO_STRING)));
            transformer.setObjectStateGetterMethods(ConfigurationUtils.getStringArray(node[OBJECT_STATE_GETTER_METHODS]));
            transformer.setFieldName(ConfigurationUtils.safeGetAttrValue(node, "field-name"));
            transformer.setUserDefinedName(ConfigurationUtils.safeGetAttrValue(node, "user-defined-name"));
            transformer.setRegex(ConfigurationUtils.safeGetAttrValue(node, REGEX));

            return transformer;
        }

        /// <summary>
        /// The node must not be null, since its children are indexed directly. A missing metric or
        /// data gatherer section gives an empty array, and the business transaction ids go through
        /// ConfigurationUtils.getLongArray.
        /// </summary>
        internal static InstrumentationPoint deserializeInstrumentationPoint(XmlNode node)
        {
            InstrumentationPoint instrumentationPoint = new InstrumentationPoint();
            instrumentationPoint.setMethodDefinition(DtoXmlDeserializer.deserializePojoMethodDefinition(node[POJO_METHOD_DEFINITION]));
            instrumentationPoint.setCustomMetricDefinitions(DtoXmlDeserializer.deserializeInfoPointMetricDefinition(node[INFO_POINT_METRIC_DEFINITIONS]));
            instrumentationPoint.setDataGathererConfigurations(DtoXmlDeserializer.deserializeMethodInvocationDataGatherers(node[DATA_GATHERER_CONFIGURATIONS]));
            instrumentationPoint.setApplyForAllTransactions(Convert.ToBoolean(ConfigurationUtils.safeGetAttrValue(node, APPLY_FOR_ALL_TRANSACTIONS)));
            instrumentationPoint.setBusinessTransactionIds(ConfigurationUtils.getLongArray(node[BUSINESS_TRANSACTION_IDS]));
            return instrumentationPoint;
        }

        /// <summary>
        /// Same pattern as deserializeMethodInvocationDataGatherers: one metric definition per
        /// child node, and an empty array for a null node.
        /// </summary>
        internal static InfoPointMetricDefinition[] deserializeInfoPointMetricDefinition(XmlNode node)
        {
            List<InfoPointMetricDefinition> metricDefinitions = new List<InfoPointMetricDefinition>();

            if (node != null)
            {
                foreach (XmlNode invocationDataGathererNode in node.ChildNodes)
                {
                    InfoPointMetricDefinition activityMetricDefinition = DtoXmlDeserializer.deserializeSingleInfoPointMetric(invocationDataGathererNode);
                    metricDefinitions.Add(activityMetricDefinition);
                }
            }

            return metricDefinitions.ToArray();
        }

        /// <summary>
        /// The rollup type is resolved by EnumHelper.getEnum from the attribute text; the metric id
        /// is read as a 64-bit number.
        /// </summary>
        internal static InfoPointMetricDefinition deserializeSingleInfoPointMetric(XmlNode node)
        {
            InfoPointMetricDefinition conf = new InfoPointMetricDefinition();

            conf.setMethodDataGathererConfig(DtoXmlDeserializer.deserializeSingleMethodInvocationDataGathererConfig(node[METHOD_DATA_GATHERER_CONFIG]));
            conf.setMetricId(Convert.ToInt64(ConfigurationUtils.safeGetAttrValue(node, METRIC_ID)));
            conf.setMetricTimeRollupType(com.alvirel.ee.util.enums.EnumHelper.getEnum<MetricTimeRollupType>(typeof(MetricTimeRollupType), ConfigurationUtils.safeGetAttrValue(node, METRIC_TIME_ROLLUP_TYPE)));

            return conf;
        }

        /// <summary>
        /// Shared by every caller that reads a method definition. Match type, class name and method
        /// name come from attributes; parameter types and match conditions come from child
        /// elements. A null node throws no later than when its child elements are indexed.
        /// </summary>
        internal static POJOMethodDefinition deserializePojoMethodDefinition(XmlNode node)
        {
            POJOMethodDefinition conf = new POJOMethodDefinition();

            conf.setId(Convert.ToInt32(ConfigurationUtils.safeGetAttrValue(node, "id")));
            conf.setMatchType(com.alvirel.ee.util.enums.EnumHelper.getEnum<POJOMatchType>(typeof(POJOMatchType), ConfigurationUtils.safeGetAttrValue(node, MATCH_TYPE)));
            conf.setClassName(ConfigurationUtils.safeGetAttrValue(node, CLASS_NAME));
            conf.setMethodName(ConfigurationUtils.safeGetAttrValue(node, METHOD_NAME));
            conf.setMethodParameterTypes(ConfigurationUtils.getStringArray(node[METHOD_PARAMETER_TYPES]));
            conf.setMatchConditions(DtoXmlDeserializer.deserializeMethodInvocationDataMatchConditions(node[METHOD_INVOCATION_DATA_MATCH_CONDITIONS]));

            return conf;
        }

        /// <summary>
        /// Builds one match condition per child node. A null node gives an empty array, so a method
        /// definition without conditions gets a zero-length array.
        /// </summary>
        internal static MethodInvocationDataMatchCondition[] deserializeMethodInvocationDataMatchConditions(XmlNode node)
        {
            List<MethodInvocationDataMatchCondition> conditions = new List<MethodInvocationDataMatchCondition>();

            if (node != null)
            {
                foreach (XmlNode invocationDataGathererNode in node.ChildNodes)
                {
                    MethodInvocationDataMatchCondition condition = DtoXmlDeserializer.deserializeSingleMethodInvocationDataMatchConditions(invocationDataGathererNode);
                    conditions.Add(condition);
                }
            }

            return conditions.ToArray();
        }

        /// <summary>
        /// Both parts are child elements, METHOD_DATA_GATHERER_CONFIG and STRING_MATCH. A missing
        /// STRING_MATCH child passes null on and throws no later than when deserializeStringMatch
        /// indexes into it.
        /// </summary>
        internal static MethodInvocationDataMatchCondition deserializeSingleMethodInvocationDataMatchConditions(XmlNode node)
        {
            MethodInvocationDataMatchCondition cond = new MethodInvocationDataMatchCondition();

            cond.setMethodDataGathererConfig(DtoXmlDeserializer.deserializeSingleMethodInvocationDataGathererConfig(node[METHOD_DATA_GATHERER_CONFIG]));
            cond.setMatch(DtoXmlDeserializer.deserializeStringMatch(node[STRING_MATCH]));

            return cond;
        }

        /// <summary>
        /// Match type, pattern, inverse flag and the extended type and pattern are attributes. The
        /// in-list strings and regex group numbers are read from child elements by
        /// ConfigurationUtils.
        /// </summary>
        internal static StringMatch deserializeStringMatch(XmlNode node)
        {
            StringMatch sm = new StringMatch();

            sm.setMatchType(com.alvirel.ee.util.enums.EnumHelper.getEnum<StringMatchType>(typeof(StringMatchType), ConfigurationUtils.safeGetAttrValue(node, MATCH_TYPE)));
            sm.setMatchPattern(ConfigurationUtils.safeGetAttrValue(node, MATCH_PATTERN));
            sm.setInverse(Convert.ToBoolean(ConfigurationUtils.safeGetAttrValue(node, INVERSE)));
            sm.setInList(ConfigurationUtils.getStringArray(node[INLIST]));
            sm.setExtendedMatchType(ConfigurationUtils.safeGetAttrValue(node, EXTENDED_MATCH_TYPE));
            sm.setExtendedMatchPattern(ConfigurationUtils.safeGetAttrValue(node, EXTENDED_MATCH_PATTERN));
            sm.setRegexGroups(ConfigurationUtils.getIntArray(node[REGEX_GROUPS]));

            return sm;
        }
    }

}
