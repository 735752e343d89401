using AlviRel.Agent.Conf;
using com.alvirel.ee.controller.api.dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using AlviRel.Agent.Conf.Security;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.rest.controller.request;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Instrumentor for InfoPoints or aka Method Invocation Data Gatherers.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    sealed class InfoPointInstrumentor : AInstrumentor
    {
        public const string InterceptorName = "Info Point";
        /// <summary>
        /// Uppercased and searched for the ALL or INFO_POINT component names, so a match anywhere
        /// in the string turns off custom info points.
        /// </summary>
        private string _defaultDisabledFeatures;//list of agents having disabled features via runtime enabling/disabling

        /// <summary>
        /// Always generates default instrumentation and never custom instrumentation.
        /// </summary>
        private readonly Instrumentation _defaultInstrumentation;

        /// <summary>
        /// Default instrumentation or instrumentation with custom additions if resolved via
        /// access once resolution.
        /// </summary>
        private volatile Instrumentation _customInstrumentation;


        public InfoPointInstrumentor(string defaultDisabledFeatures)
        {
            _defaultInstrumentation = CreateDefaultInstrumentationInstance();
            // Until the first update, both fields point at the same default instance, so the
            // getter returns the defaults either way.
            _customInstrumentation = _defaultInstrumentation;
            _defaultDisabledFeatures = defaultDisabledFeatures;
        }

        /// <summary>
        /// A runtime disable is checked on every read, so it takes effect without rebuilding or
        /// clearing the custom instrumentation.
        /// </summary>
        public override Instrumentation Instrumentation
        {
            get
            {
                String disabledFeatureString = _defaultDisabledFeatures;
                // The check is a substring test, so any entry that contains ALL or INFO_POINT
                // counts as a match.
                if (!String.IsNullOrEmpty(disabledFeatureString)
                    && (disabledFeatureString.ToUpper().Contains(SecuredComponent.ALL.ToString())
                     || disabledFeatureString.ToUpper().Contains(SecuredComponent.INFO_POINT.ToString())))//if this is disabled via runtime ALL/Component based disable rule. we dont do any rule config based instrumentation
                {
                    return _defaultInstrumentation;
                }
                else
                {
                    //return agent assigned instrumentation	
                    return _customInstrumentation;
                }
            }
        }

        /// <summary>
        /// Updates data structures to include or remove custom instrumentation.
        /// </summary>
        public void UpdateInstrumentation(Dictionary<string, InfoPointGathererConfigs> appToIpgcs, IContextIdGenerator idMapper)
        {
            // A fresh instance is built on each call, so definitions missing from the new config
            // are dropped rather than merged.
            Instrumentation newInfoPointInstrumentation = CreateDefaultInstrumentationInstance();

            foreach (InfoPointGathererConfigs infoPointGathererConfigs in appToIpgcs.Values)
            {
                foreach (InfoPointGathererConfig infoPointGathererConfig in infoPointGathererConfigs.getInfoPointGathererConfigs())
                {
                    POJOMethodDefinition methodDefinition = infoPointGathererConfig.getMethodDefinition();
                    // Each config id is mapped to a numeric context id, and that number is the one
                    // the interceptor receives.
                    var transform = new MethodTransformation(InterceptorName, idMapper.AssignContextId(infoPointGathererConfig.getId()));
                    newInfoPointInstrumentation.ClassMatches.Add(PojoToClassMatch(methodDefinition, transform));
                }
            }

            // The complete set is published with a single volatile write, so readers see either
            // the old instrumentation or the new one, never a half-built set.
            _customInstrumentation = newInfoPointInstrumentation;
        }
    }
}
