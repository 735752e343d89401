/*
 * Extends the agent service contracts with accessors for a transformation rule engine, two
 * rule-format disable flags, an Instrumentation object, and class lookup by name.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Utils.Wrappers;
namespace com.alvirel.ee.agent.appagent.services.bciengine.spi
{
    public interface IBCIEngineService : IAgentService, Service
    {
        ITransformationRuleEngine geTransformationRuleEngine();
        bool isJSONRulesDisabled();
        bool isXMLRulesDisabled();
        Instrumentation getInstrumentation();
        bool isRetransformClassesSupported();
        /// <summary>
        /// The result is a set of Type, so one class name can yield more than one entry.
        /// </summary>
        ADHashSet<Type> getClassesByName(string className);
    }
}
