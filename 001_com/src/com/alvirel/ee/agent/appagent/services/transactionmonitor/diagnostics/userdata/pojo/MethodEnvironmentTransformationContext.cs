/*
 * Holds the settings for one method data gatherer rule as an immutable snapshot of a gatherer
 * config. The method definition, invocation gatherer configs, id and the analytics and APM flags
 * are copied in at construction. These values define the context's equality and hash.
 * AnalyticsPojoDataGatherer reads the flags and configs from it to decide whether and how to
 * gather.
 */
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.pojo
{
    public class MethodEnvironmentTransformationContext : ATransformationRuleContext
    {
        private readonly POJOMethodDefinition methodDefinition;

        private readonly MethodInvocationDataGathererConfig[] invocationDataGathererConfigs;

        private readonly long? id;

        private readonly bool enabledForAnalytics;

        private readonly bool enabledForApm;

        public MethodEnvironmentTransformationContext(POJODataGathererConfig gathererConfig)
        {
            methodDefinition = gathererConfig.getDefinition();
            invocationDataGathererConfigs = gathererConfig.getMethodDataGathererConfigs();
            id = gathererConfig.getId();
            enabledForAnalytics = gathererConfig.isEnabledForAnalytics();
            enabledForApm = gathererConfig.isEnabledForApm();
        }

        protected internal override int _hashCode()
        {
            // Hashes on the id alone. Contexts equal under _equals share an id, so their hashes
            // agree; a null id hashes to 0.
            return id.GetHashCode();
        }

        protected internal override bool _equals(ATransformationRuleContext o)
        {
            var that = (MethodEnvironmentTransformationContext)o;
            // Equality needs all five fields to agree, so two contexts with the same id but
            // different flags or configs are distinct.
            return EqualsUtil.safeCompareObjects(id, that.id) && EqualsUtil.safeCompareObjects(invocationDataGathererConfigs, that.invocationDataGathererConfigs) && EqualsUtil.safeCompareObjects(methodDefinition, that.methodDefinition) && enabledForAnalytics == that.enabledForAnalytics && enabledForApm == that.enabledForApm;
        }

        public virtual long? getId()
        {
            return id;
        }

        /// <summary>
        /// Returns the stored array itself, so changes a caller makes to it are seen by this
        /// context.
        /// </summary>
        public virtual MethodInvocationDataGathererConfig[] getTransformationConfig()
        {
            return invocationDataGathererConfigs;
        }

        public virtual POJOMethodDefinition getMethodDefinition()
        {
            return methodDefinition;
        }

        public virtual bool isEnabledForAnalytics()
        {
            return enabledForAnalytics;
        }

        public virtual bool isEnabledForApm()
        {
            return enabledForApm;
        }
    }
}
