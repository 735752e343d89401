/*
 * Serializes controller configuration objects into XML documents through the XMLWriter wrapper.
 * Each public get* method follows one order: create a root element, add a TIME_STAMP text node
 * with the given timestamp, append the built children, then attach the root to the writer's
 * document last. Shared builders, chiefly createPOJOMethodDefinitionElement and
 * createDataGathererConfigElement, give loggers, info points, data gatherers, async transactions
 * and exit points the same nested method shape. Scalar fields become attributes only when
 * non-null, while array fields always yield a list element, empty when the array is null.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.serviceendpoint;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.rest;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;
using AlviRel.Log;
namespace AlviRel.Coordinator.MachineAgent;

//This is a util class to encode all configs From Controller into Magents classes
public class MultiAppWideConfigXmlConverter :RESTTagNames
{
    private static readonly LazyLogger Log = new("com.alvirel.MultiAppWideConfigXmlConverter");

    /// <summary>
    /// Private constructor: the class is used only through its static members.
    /// </summary>
    private MultiAppWideConfigXmlConverter()
    {
    }

    /// <summary>
    /// A null value writes no attribute at all rather than an empty one; any other value is written
    /// with ToString, so a boxed C# bool appears as "True" or "False".
    /// </summary>
    private static void setAttributeIfNonNullValue(Element elem, String attributeName, Object value)
    {
        if (value != null)
        {
            elem.setAttribute(attributeName, value.ToString());
        }
    }

    /// <summary>
    /// The root holds the timestamp and one CUSTOM_LOGGER_DEFINITIONS list element; each definition
    /// inside it nests a full POJO method definition.
    /// </summary>
    public static Document getCustomLoggerDefinitionConfig(CustomLoggerDefinition[] customLoggerDefinitions, long timestamp)
    {
        var xmlWriter = new XMLWriter();
        Element element = xmlWriter.createElement(APP_ERROR_CONFIGURATION);
        xmlWriter.addTextNode(element, TIME_STAMP, Convert.ToString(timestamp));
        element.appendChild(createCustomLoggerDefinitionsListElement(xmlWriter, customLoggerDefinitions));

        Document document = xmlWriter.getDocument();
        document.appendChild(element);
        return document;
    }

    private static Element createCustomLoggerDefinitionsListElement(XMLWriter writer, CustomLoggerDefinition[] customLoggerDefinitions)
    {
        Element element = writer.createElement(CUSTOM_LOGGER_DEFINITIONS);

        // The array must be non-null here, since foreach over a null array throws
        // NullReferenceException; the match condition builder below checks for null instead.
        foreach (CustomLoggerDefinition customLoggerDefinition in customLoggerDefinitions)
        {
            Element jbossLoggerDefinition = createCustomLoggerDefinitionElement(writer, customLoggerDefinition);
            element.appendChild(jbossLoggerDefinition);
        }

        return element;
    }

    private static Element createCustomLoggerDefinitionElement(XMLWriter writer, CustomLoggerDefinition loggerDefinition)
    {
        Element element = writer.createElement(CUSTOM_LOGGER_DEFINITION);
        // The method definition is read without a null check, so every logger definition must
        // carry one.
        element.appendChild(createPOJOMethodDefinitionElement(writer, loggerDefinition.getDefinition()));
        setAttributeIfNonNullValue(element, "id", loggerDefinition.getId());
        setAttributeIfNonNullValue(element, METHOD_PARAM_EXCEPTION_INDEX, loggerDefinition.getMethodParamExceptionIndex());
        setAttributeIfNonNullValue(element, NAME, loggerDefinition.getName());
        setAttributeIfNonNullValue(element, DISABLE, loggerDefinition.isDisable());
        return element;
    }

    private static Element createPOJOMethodDefinitionElement(XMLWriter writer, POJOMethodDefinition pmd)
    {
        Element element = writer.createElement(POJO_METHOD_DEFINITION);

        setAttributeIfNonNullValue(element, "id", pmd.getId());
        // The match type is written by name: EnumHelper gets the enum's integer value together
        // with the enum itself and returns the attribute text.
        setAttributeIfNonNullValue(element, MATCH_TYPE, EnumHelper.getName((int)pmd.getMatchType().Value, pmd.getMatchType()));
        setAttributeIfNonNullValue(element, CLASS_NAME, pmd.getClassName());
        setAttributeIfNonNullValue(element, METHOD_NAME, pmd.getMethodName());

        // Parameter types always produce a METHOD_PARAMETER_TYPES element, with one ITEM per type
        // and none when the array is null.
        addSerializedArrayElement(writer, element, METHOD_PARAMETER_TYPES, pmd.getMethodParameterTypes());
        // Match conditions likewise always produce a container element, which stays empty when
        // there are no conditions.
        element.appendChild(createMatchConditionsElem(writer, pmd.getMatchConditions()));
        return element;
    }

    private static Element createMatchConditionsElem(XMLWriter writer, MethodInvocationDataMatchCondition[] matchConditions)
    {
        Element element = writer.createElement(METHOD_INVOCATION_DATA_MATCH_CONDITIONS);
        if (matchConditions != null)
        {
            foreach (MethodInvocationDataMatchCondition matchCondition in matchConditions)
            {
                Element methodInvocationDataMatchConditionElem = createMethodInvocationDataMatchConditionElem(writer, matchCondition);
                element.appendChild(methodInvocationDataMatchConditionElem);
            }
        }

        return element;
    }

    private static Element createMethodInvocationDataMatchConditionElem(XMLWriter writer, MethodInvocationDataMatchCondition matchCondition)
    {
        Element element = writer.createElement(METHOD_INVOCATION_DATA_MATCH_CONDITION);
        // Within each condition the data gatherer element comes first, then the string match it is
        // tested against.
        element.appendChild(createDataGathererConfigElement(writer, matchCondition.getMethodDataGathererConfig()));
        element.appendChild(createStringMatchElement(writer, matchCondition.getMatch()));
        return element;
    }

    private static Element createStringMatchElement(XMLWriter writer, StringMatch stringMatch)
    {
        var element = writer.createElement(STRING_MATCH);
        setAttributeIfNonNullValue(element, MATCH_TYPE, EnumHelper.getName((int)stringMatch.getMatchType().Value, stringMatch.getMatchType()));
        setAttributeIfNonNullValue(element, MATCH_PATTERN, stringMatch.getMatchPattern());
        setAttributeIfNonNullValue(element, INVERSE, stringMatch.isInverse());

        // The overload of addSerializedArrayElement used for INLIST and REGEX_GROUPS is chosen at
        // compile time from each getter's declared array type.
        addSerializedArrayElement(writer, element, INLIST, stringMatch.getInList());
        setAttributeIfNonNullValue(element, EXTENDED_MATCH_TYPE, stringMatch.getExtendedMatchType());
        setAttributeIfNonNullValue(element, EXTENDED_MATCH_PATTERN, stringMatch.getExtendedMatchPattern());
        addSerializedArrayElement(writer, element, REGEX_GROUPS, stringMatch.getRegexGroups());
        return element;
    }

    private static Element createDataGathererConfigElement(XMLWriter writer, MethodInvocationDataGathererConfig methodInvocationDataGathererConfig)
    {
        Element element = writer.createElement(METHOD_DATA_GATHERER_CONFIG);
        setAttributeIfNonNullValue(element, GATHERER_TYPE, methodInvocationDataGathererConfig.getGathererType());
        setAttributeIfNonNullValue(element, NAME, methodInvocationDataGathererConfig.getName());
        setAttributeIfNonNullValue(element, RETURN_VALUE, methodInvocationDataGathererConfig.isReturnValue());
        setAttributeIfNonNullValue(element, POSITION, methodInvocationDataGathererConfig.getPosition());
        // The transformer is read without a null check, so every gatherer config passed here must
        // carry an object data transformer.
        element.appendChild(createObjectDataTransformerElement(writer, methodInvocationDataGathererConfig.getObjectDataTransformer()));
        return element;
    }

    private static Element createObjectDataTransformerElement(XMLWriter writer, ObjectDataTransformer objectDataTransformer)
    {
        Element element = writer.createElement(OBJECT_DATA_TRANSFORMER);
        setAttributeIfNonNullValue(element, TRANSFORMER_TYPE, objectDataTransformer.getTransformerType());
        setAttributeIfNonNullValue(element, USE_TO_STRING, objectDataTransformer.isUseToString());
        addSerializedArrayElement(writer, element, OBJECT_STATE_GETTER_METHODS, objectDataTransformer.getObjectStateGetterMethods());
        // These two attribute names are written as literals rather than inherited tag constants.
        setAttributeIfNonNullValue(element, "field-name", objectDataTransformer.getFieldName());
        setAttributeIfNonNullValue(element, "user-defined-name", objectDataTransformer.getUserDefinedName());
        setAttributeIfNonNullValue(element, REGEX, objectDataTransformer.getRegex());
        return element;
    }

    /// <summary>
    /// The list element is attached to destElement before it is filled, so even a null array leaves
    /// an empty list element; e.g. {"a", "b"} gives two ITEM children with VALUE a and b.
    /// </summary>
    private static void addSerializedArrayElement(XMLWriter writer, Element destElement, String listElemName, Object[] objArray)
    {
        Element listElem = writer.createElement(listElemName);
        destElement.appendChild(listElem);
        if (objArray != null)
        {
            foreach (Object entry in objArray)
            {
                addItem(writer, listElem, entry);
            }
        }
    }

    private static void addItem(XMLWriter writer, Element newElem, Object entry)
    {
        Element item = writer.createElement(ITEM);
        item.setAttribute(VALUE, entry.ToString());
        newElem.appendChild(item);
    }

    /// <summary>
    /// Each int is boxed and goes through the shared addItem, e.g. {3, 7} gives ITEM values "3" and
    /// "7".
    /// </summary>
    private static void addSerializedArrayElement(XMLWriter writer, Element destElement, String listElemName, int[] intArray)
    {
        Element listElem = writer.createElement(listElemName);
        destElement.appendChild(listElem);
        if (intArray != null)
        {
            foreach (int intObj in intArray)
            {
                addItem(writer, listElem, intObj);
            }
        }
    }

    private static void addSerializedArrayElement(XMLWriter writer, Element destElement, String listElemName, long[] intArray)
    {
        Element listElem = writer.createElement(listElemName);
        destElement.appendChild(listElem);
        if (intArray != null)
        {
            foreach (var longObj in intArray)
            {
                int intObj = (int)longObj;
                addItem(writer, listElem, intObj);
            }
        }
    }

    /// <summary>
    /// Each info point gatherer config becomes a child directly under the root, with no
    /// intermediate list element, unlike custom loggers and exit points.
    /// </summary>
    public static Document getInfoPointsConfig(InfoPointGathererConfigs infoPointConfig, long timestamp)
    {
        var xmlWriter = new XMLWriter();
        Element element = xmlWriter.createElement(INFO_POINT_GATHERER_CONFIGS);
        xmlWriter.addTextNode(element, TIME_STAMP, Convert.ToString(timestamp));
        foreach (var ipgc in infoPointConfig.getInfoPointGathererConfigs())
        {
            element.appendChild(createInfoPointGathererConfigElement(xmlWriter, ipgc));
        }

        Document document = xmlWriter.getDocument();
        document.appendChild(element);
        return document;
    }

    private static Element createInfoPointGathererConfigElement(XMLWriter writer, InfoPointGathererConfig ipgc)
    {
        var element = writer.createElement(INFO_POINT_GATHERER_CONFIG);
        setAttributeIfNonNullValue(element, "id", ipgc.getId());
        element.appendChild(createPOJOMethodDefinitionElement(writer, ipgc.getMethodDefinition()));
        return element;
    }

    /// <summary>
    /// Each data gatherer config becomes a POCO_DATA_GATHERER child directly under the root; an
    /// empty collection yields a root holding only the timestamp.
    /// </summary>
    public static Document getDataGatherersConfig(ICollection<POJODataGathererConfig> dgcsList, long timestamp)
    {
        var xmlWriter = new XMLWriter();
        var element = xmlWriter.createElement(POCO_DATA_GATHERERS);
        xmlWriter.addTextNode(element, TIME_STAMP, Convert.ToString(timestamp));

        foreach (var dgc in dgcsList)
        {
            element.appendChild(createPojoDataGathererConfigElement(xmlWriter, dgc));
        }

        var document = xmlWriter.getDocument();
        document.appendChild(element);
        return document;
    }

    private static Element createPojoDataGathererConfigElement(XMLWriter writer, POJODataGathererConfig dgc)
    {
        var element = writer.createElement(POCO_DATA_GATHERER);
        setAttributeIfNonNullValue(element, "id", dgc.getId());
        element.appendChild(createPOJOMethodDefinitionElement(writer, dgc.getDefinition()));
        return element;
    }

    /// <summary>
    /// Same flat shape as the info point root, but configs of type LAST_THREAD_ON_TIER are logged
    /// and skipped, e.g. three configs with one of that type produce two children.
    /// </summary>
    public static Document getAsyncTransactionConfigs(AsyncTransactionConfigs asyncTransactionConfigs, long timestamp)
    {
        var xmlWriter = new XMLWriter();
        var element = xmlWriter.createElement(ASYNC_TRANSACTION_CONFIGS);
        xmlWriter.addTextNode(element, TIME_STAMP, Convert.ToString(timestamp));
        foreach (var atc in asyncTransactionConfigs.getAsyncTransactionConfigs())
        {
            if (atc.getConfigType() == AsyncTransactionConfigType.LAST_THREAD_ON_TIER)
            {
                Log.Debug($"Ignoring LAST_THREAD_ON_TIER async transaction config with id={atc.getId()}.");
                continue;
            }
            
            element.appendChild(createAsyncTransactionConfigElement(xmlWriter, atc));
        }

        var document = xmlWriter.getDocument();
        document.appendChild(element);
        return document;
    }

    private static Element createAsyncTransactionConfigElement(XMLWriter writer, AsyncTransactionConfig asyncTransactionConfig)
    {
        // The element name comes from InstrumentationConfiguration rather than from the inherited
        // tag names.
        var element = writer.createElement(InstrumentationConfiguration.AsyncTransactionsConfiguration.ASYNC_TRANSACTION_CONFIG);
        setAttributeIfNonNullValue(element, "id", asyncTransactionConfig.getId());
        element.appendChild(createPOJOMethodDefinitionElement(writer, asyncTransactionConfig.getMethodDefinition()));
        return element;
    }

    /// <summary>
    /// Definitions sit inside a single CUSTOM_EXIT_POINT_DEFINITIONS list element; each one carries
    /// an instrumentation point and its exit point identifiers.
    /// </summary>
    public static Document getCustomExitPointConfig(ICollection<CustomExitPointDefinition> list_cepd, long timestamp)
    {
        var xmlWriter = new XMLWriter();
        var element = xmlWriter.createElement(CUSTOM_EXIT_POINT_CONFIGURATION);
        xmlWriter.addTextNode(element, TIME_STAMP, Convert.ToString(timestamp));
        element.appendChild(createCustomExitPointDefinitionsElement(xmlWriter, list_cepd));
        var document = xmlWriter.getDocument();
        document.appendChild(element);
        return document;
    }

    private static Element createCustomExitPointDefinitionsElement(XMLWriter writer, ICollection<CustomExitPointDefinition> list_cepd)
    {
        var element = writer.createElement(CUSTOM_EXIT_POINT_DEFINITIONS);
        foreach (var cepd in list_cepd)
        {
            var entity = createCustomExitPointDefinitionElement(writer, cepd);
            element.appendChild(entity);
        }

        return element;
    }

    private static Element createCustomExitPointDefinitionElement(XMLWriter writer, CustomExitPointDefinition customExitPointDefinition)
    {
        var element = writer.createElement(CUSTOM_EXIT_POINT_DEFINITION);
        setAttributeIfNonNullValue(element, "id", customExitPointDefinition.getId());
        setAttributeIfNonNullValue(element, NAME, customExitPointDefinition.getName());
        setAttributeIfNonNullValue(element, ENABLED, customExitPointDefinition.isEnabled());
        setAttributeIfNonNullValue(element, TYPE, customExitPointDefinition.getType());
        element.appendChild(createInstrumentationPointElement(writer, customExitPointDefinition.getInstrumentationPoint()));
        // Exit point identifiers reuse the gatherer container builder with EXIT_POINT_IDENTIFIERS
        // as its name, so each identifier is written as a METHOD_DATA_GATHERER_CONFIG element.
        element.appendChild(createMethodInvocationsDataGathererConfigsElem(writer, customExitPointDefinition.getExitPointIdentifiers(), EXIT_POINT_IDENTIFIERS));
        return element;
    }

    /// <summary>
    /// Endpoints sit inside one SERVICE_END_POINTS list element under the root; the array is
    /// iterated without a null check, so it must be non-null.
    /// </summary>
    public static Document getServiceEndpointConfig(ServiceEndpointDefinition[] list_seps, long timestamp)
    {
        var xmlWriter = new XMLWriter();
        var element = xmlWriter.createElement(SERVICE_END_POINT_MATCH_CONFIGURATIONS);
        xmlWriter.addTextNode(element, TIME_STAMP, Convert.ToString(timestamp));
        element.appendChild(createServiceEndpointDefinitionsElement(xmlWriter, list_seps));
        var document = xmlWriter.getDocument();
        document.appendChild(element);
        return document;
    }

    private static Element createServiceEndpointDefinitionsElement(XMLWriter writer, ServiceEndpointDefinition[] list_seps)
    {
        var element = writer.createElement(SERVICE_END_POINTS);
        foreach (var sep in list_seps)
        {
            var entityElem = createServiceEndpointDefinitionElement(writer, sep);
            element.appendChild(entityElem);
        }

        return element;
    }

    private static Element createServiceEndpointDefinitionElement(XMLWriter writer, ServiceEndpointDefinition serviceEndpointDefinition)
    {
        var element = writer.createElement(SERVICE_END_POINT);
        setAttributeIfNonNullValue(element, "id", serviceEndpointDefinition.getId());
        setAttributeIfNonNullValue(element, NAME, serviceEndpointDefinition.getName());
        setAttributeIfNonNullValue(element, SERVER_VERSION, serviceEndpointDefinition.getVersion());
        setAttributeIfNonNullValue(element, ENTRY_POINT_TYPE, serviceEndpointDefinition.getEntryPointType());
        // The rule arrives as raw XML text: it is parsed into a fragment of the writer's
        // underlying document and appended straight beneath the endpoint element, bypassing the
        // wrapper, and malformed text makes InnerXml throw XmlException.
        if (serviceEndpointDefinition.getMatchPointRuleXml() != null)
        {
            var documentFragment = writer.getDocument().getBaseDoc().CreateDocumentFragment();
            documentFragment.InnerXml = serviceEndpointDefinition.getMatchPointRuleXml();
            element.getBaseElement().AppendChild(documentFragment);
        }

        // Entity id and type are written only when an attached entity exists, and each still goes
        // through the null check on its own.
        if (serviceEndpointDefinition.getAttachedEntity() != null)
        {
            setAttributeIfNonNullValue(element, ENTITY_ID, serviceEndpointDefinition.getAttachedEntity().getEntityId());
            setAttributeIfNonNullValue(element, ENTITY_TYPE, serviceEndpointDefinition.getAttachedEntity().getEntityType());
        }

        return element;
    }

    /// <summary>
    /// Children are appended in a fixed order: method definition, metric definitions, then data
    /// gatherer configurations, followed by the apply-to-all flag and the BUSINESS_TRANSACTION_IDS
    /// list.
    /// </summary>
    private static Element createInstrumentationPointElement(XMLWriter writer, InstrumentationPoint instrumentationPoint)
    {
        var element = writer.createElement(INSTRUMENTATION_POINT);
        element.appendChild(createPOJOMethodDefinitionElement(writer, instrumentationPoint.getMethodDefinition()));
        element.appendChild(createInfoPointMetricDefinitionConfigsElem(writer, instrumentationPoint.getCustomMetricDefinitions()));
        element.appendChild(createMethodInvocationsDataGathererConfigsElem(writer, instrumentationPoint.getDataGathererConfigurations(),
            DATA_GATHERER_CONFIGURATIONS));
        setAttributeIfNonNullValue(element, APPLY_FOR_ALL_TRANSACTIONS, instrumentationPoint.isApplyForAllTransactions());
        addSerializedArrayElement(writer, element, BUSINESS_TRANSACTION_IDS, instrumentationPoint.getBusinessTransactionIds());
        return element;
    }

    private static Element createInfoPointMetricDefinitionConfigsElem(XMLWriter writer, InfoPointMetricDefinition[] infoPointMetricDefinitions)
    {
        var element = writer.createElement(INFO_POINT_METRIC_DEFINITIONS);
        if (infoPointMetricDefinitions != null)
        {
            foreach (var metricDefinition in infoPointMetricDefinitions)
            {
                var infoPointMetricDefinitionElem = createInfoPointMetricDefinitionElement(writer, metricDefinition);
                element.appendChild(infoPointMetricDefinitionElem);
            }
        }

        return element;
    }

    /// <summary>
    /// The container name is a parameter so data gatherer configurations and exit point identifiers
    /// share one builder; a null array gives an empty container.
    /// </summary>
    private static Element createMethodInvocationsDataGathererConfigsElem(XMLWriter writer, MethodInvocationDataGathererConfig[] dataGathererConfigs,
        String name)
    {
        Element element = writer.createElement(name);
        if (dataGathererConfigs != null)
        {
            foreach (MethodInvocationDataGathererConfig dataGathererConfig in dataGathererConfigs)
            {
                Element methodInvocationDataGathererConfigElem = createDataGathererConfigElement(writer, dataGathererConfig);
                element.appendChild(methodInvocationDataGathererConfigElem);
            }
        }

        return element;
    }

    private static Element createInfoPointMetricDefinitionElement(XMLWriter writer, InfoPointMetricDefinition metricDefinition)
    {
        Element infoPointMetricDefinitionElem = writer.createElement(INFO_POINT_METRIC_DEFINITION);
        // Each metric definition nests the gatherer config whose value it records, then sets its
        // metric id.
        infoPointMetricDefinitionElem.appendChild(createDataGathererConfigElement(writer, metricDefinition.getMethodDataGathererConfig()));
        setAttributeIfNonNullValue(infoPointMetricDefinitionElem, METRIC_ID, metricDefinition.getMetricId());

        // The rollup type is written by name, resolved by EnumHelper from its integer value in the
        // same way as the match types.
        setAttributeIfNonNullValue(infoPointMetricDefinitionElem, METRIC_TIME_ROLLUP_TYPE,
            EnumHelper.getName((int)metricDefinition.getMetricTimeRollupType().Value, metricDefinition.getMetricTimeRollupType()));
        return infoPointMetricDefinitionElem;
    }
}
