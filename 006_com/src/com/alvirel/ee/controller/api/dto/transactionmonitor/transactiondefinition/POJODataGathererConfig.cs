/*
 * Pairs one POJOMethodDefinition with an array of MethodInvocationDataGathererConfig entries.
 * Plain getters and setters store and return the same references without checks or copies, so a
 * caller shares the array it passes in or receives.
 */
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.collections;
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    public class POJODataGathererConfig : ADataGathererConfig, RalbevelSerializable, Serializable
    {
        private const long serialVersionUID = 1L;

        private POJOMethodDefinition definition;

        private MethodInvocationDataGathererConfig[] methodDataGathererConfigs;

        public virtual POJOMethodDefinition getDefinition()
        {
            return definition;
        }

        public virtual void setDefinition(POJOMethodDefinition definition)
        {
            this.definition = definition;
        }

        public virtual MethodInvocationDataGathererConfig[] getMethodDataGathererConfigs()
        {
            return methodDataGathererConfigs;
        }

        /// <summary>
        /// Because the parameter is params, callers may pass configs one by one or as an array; a
        /// call with no arguments stores an empty array, not null.
        /// </summary>
        public virtual void setMethodDataGathererConfigs(params MethodInvocationDataGathererConfig[] methodDataGathererConfigs)
        {
            this.methodDataGathererConfigs = methodDataGathererConfigs;
        }

        public override string ToString()
        {
            // The null-conditional keeps a null definition from throwing; it then adds empty text
            // to the string.
            return "POJODataGathererConfig{definition=" + definition?.ToString() + ", methodDataGathererConfigs=" + CollectionHelper.arrayToString(methodDataGathererConfigs) + "}";
        }
    }
}
