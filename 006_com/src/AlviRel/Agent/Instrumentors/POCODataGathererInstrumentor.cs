/*
 * Supplies data-gatherer instrumentation that is rebuilt from configuration. UpdateInstrumentation
 * turns each configured gatherer into a class match under one interceptor key and publishes the
 * result as a whole. The Instrumentation getter returns that custom set unless the
 * disabled-features string names ALL or METHOD_INV_DATA_COLLECTOR. In that case it returns the
 * default instance, to which this class adds nothing.
 */
using System.Collections.Generic;
using System.Reflection;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Conf.Security;
using static AlviRel.Shared.DtoToConf;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using POJODataGathererConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.POJODataGathererConfig;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class POCODataGathererInstrumentor : AInstrumentor
    {
        public const string InterceptorName = "POCO Data Gatherer";
        /// <summary>
        /// Built once in the constructor and never changed afterwards. It is the fallback whenever
        /// the feature is disabled.
        /// </summary>
        private readonly Instrumentation _defaultInstrumentation;
        /// <summary>
        /// Replaced by a single reference write in UpdateInstrumentation. Volatile lets readers on
        /// other threads see the new object without locking.
        /// </summary>
        private volatile Instrumentation _customInstrumentation;
        /// <summary>
        /// Set only by the constructor, and checked again on every read of Instrumentation.
        /// </summary>
        private string _defaultDisabledFeatures;

        public POCODataGathererInstrumentor(string defaultDisabledFeatures)
        {
            _defaultInstrumentation      = CreateDefaultInstrumentationInstance(false);
            // Until the first update the custom and default sets are the same object.
            _customInstrumentation       = _defaultInstrumentation;
            _defaultDisabledFeatures     = defaultDisabledFeatures;
        }


        public override Instrumentation Instrumentation
        {
            get
            {
                // A null or empty value skips the check, so the custom set is returned.
                string disabledFeatures = _defaultDisabledFeatures;
                if (!string.IsNullOrEmpty(disabledFeatures))
                {
                    // The string is upper-cased and searched for the enum names as substrings. For
                    // example, "method_inv_data_collector,x" becomes upper case, contains
                    // METHOD_INV_DATA_COLLECTOR, and the default set is returned.
                    if ((disabledFeatures.ToUpper().Contains(SecuredComponent.ALL.ToString()) ||
                       disabledFeatures.ToUpper().Contains(SecuredComponent.METHOD_INV_DATA_COLLECTOR.ToString())))
                    {
                        return _defaultInstrumentation;
                    }
                }

                return _customInstrumentation;
            }
        }

        /// <summary>
        /// Updates the current POJODataGathererConfiguration based on newly configured
        /// POJO Data Gatherers.
        /// </summary>
        /// <param name="dgcs">A map of method names to POJO Data Gatherers that should be
        /// configured for them.</param>
        /// <param name="idMapper">An object which can convert an <c>Int64</c> into a CLR2.0 safe
        /// <c>Int32</c> that will uniquely identify a POJO Data Gatherer.</param>
        public void UpdateInstrumentation(Dictionary<string, List<POJODataGathererConfig>> dgcs, IContextIdGenerator idMapper)
        {
            // A fresh instance is filled first, so readers never see a set that is only half
            // built. The keys of dgcs are not used, only the lists in its values.
            var customInstrumentation = CreateDefaultInstrumentationInstance(false);
            foreach (var dgcList in dgcs.Values)
            {
                foreach (var dgc in dgcList)
                {
                    POJOMethodDefinition definition = dgc.getDefinition();
                    MethodTransformation methodTransformation = new MethodTransformation(InterceptorName,
                        idMapper.AssignContextId(dgc.getId()));
                    customInstrumentation.ClassMatches.Add(AInstrumentor.PojoToClassMatch(definition, methodTransformation));
                }
            }
            // An empty dgcs still replaces the set, leaving a custom set with no gatherer matches.
            _customInstrumentation = customInstrumentation;
        }
    }
}
