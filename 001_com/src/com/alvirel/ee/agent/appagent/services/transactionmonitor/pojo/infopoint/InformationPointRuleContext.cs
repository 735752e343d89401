using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.stringop;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint
{
    /// <summary>
    /// Context objects are identified only by informationPointID. The name, method definition and
    /// custom metrics can be swapped in place through updateFrom.
    /// </summary>
    public class InformationPointRuleContext : ATransformationRuleContext, AlviRel.Utils.Wrappers.Observer
    {

        internal readonly string informationPointID;
        private InfoPointMetricDefinition[] customMetrics;
        private POJOMethodDefinition methodDefinition;
        internal String name;
        /// <summary>
        /// Volatile because update, called as an observer when the agent is toggled, can null this
        /// field while interceptor threads read it.
        /// </summary>
        private volatile InfoPointAggregators aggregators;

        public InformationPointRuleContext(String informationPointID)
        {
            this.informationPointID = informationPointID;
        }

        public virtual String getInformationPointID()
        {
            return informationPointID;
        }

        public virtual InfoPointMetricDefinition[] getCustomMetrics()
        {
            return customMetrics;
        }

        public virtual void setCustomMetrics(InfoPointMetricDefinition[] customMetrics)
        {
            this.customMetrics = customMetrics;
        }

        public virtual POJOMethodDefinition getMethodDefinition()
        {
            return methodDefinition;
        }

        public virtual void setMethodDefinition(POJOMethodDefinition methodDefinition)
        {
            this.methodDefinition = methodDefinition;
        }
        public virtual void setName(String name)
        {
            this.name = name;
        }

        public virtual String getName()
        {
            return name;
        }

        public virtual InfoPointAggregators getAggregators()
        {
            return aggregators;
        }

        public virtual void setAggregators(InfoPointAggregators aggregators)
        {
            this.aggregators = aggregators;
        }

        /// <summary>
        /// Must run after customMetrics has been replaced, because it compares the old array
        /// against the current field. For example, old {a, b} and new {b, c} undefine only a. A
        /// null old array does nothing, and a null new array undefines every old metric.
        /// </summary>
        private void undefineDeletedCustomMetrics(InfoPointMetricDefinition[] oldCustomMetrics)
        {
            if (oldCustomMetrics != null)
            {
                foreach (InfoPointMetricDefinition oldCustomMetric in oldCustomMetrics)
                {
                    String customMetricName = oldCustomMetric.getName();
                    bool isMetricStillPresent = false;
                    if (customMetrics != null)
                    {
                        foreach (InfoPointMetricDefinition newCustomMetric in customMetrics)
                        {
                            // Metrics are matched by name only, so a renamed metric counts as
                            // deleted and is undefined.
                            if (customMetricName.Equals(newCustomMetric.getName()))
                            {
                                isMetricStillPresent = true;
                                break;
                            }
                        }
                    }

                    if (!isMetricStillPresent)
                    {
                        undefineMetric(oldCustomMetric);
                    }
                }
            }
        }

        /// <summary>
        /// The metric's rollup type picks the aggregator: AVERAGE removes an average aggregator,
        /// and every other type removes a sum aggregator. The reporter is then told separately, so
        /// the metric is cleared from both places when each is present.
        /// </summary>
        private void undefineMetric(InfoPointMetricDefinition customMetric)
        {
            // Aggregators may already be null after the agent was disabled, and in that case only
            // the reporter is updated.
            if (aggregators != null)
            {
                if (MetricTimeRollupType.AVERAGE == customMetric.getMetricTimeRollupType())
                {
                    aggregators.undefineAverageAggregator(customMetric.getName());
                }
                else
                {
                    aggregators.undefineSumAggregator(customMetric.getName());
                }
            }
            InfoPointMetricReporter infoPointMetricReporter = TransactionMonitoringService.getTransactionMonitor().getInfoPointMetricReporter();
            if (infoPointMetricReporter != null)
            {
                infoPointMetricReporter.undefineCustomMetric(customMetric, informationPointID);
            }
        }

        /// <summary>
        /// Clears every metric registered for this context through the reporter. If no reporter
        /// exists, nothing happens.
        /// </summary>
        internal virtual void deleteAllMetrics()
        {
            InfoPointMetricReporter infoPointMetricReporter = TransactionMonitoringService.getTransactionMonitor().
                                                               getInfoPointMetricReporter();
            if (infoPointMetricReporter != null)
            {
                infoPointMetricReporter.undefineAllMetricsFor(this);
            }
        }

        /// <summary>
        /// Hash and equality both use only the ID, so two contexts with the same ID but different
        /// methods or metrics are treated as the same rule.
        /// </summary>
        protected internal override int _hashCode()
        {
            return informationPointID.GetHashCode();
        }

        protected internal override bool _equals(ATransformationRuleContext other)
        {
            // The cast requires the other context to be an InformationPointRuleContext.
            return EqualsUtil.safeCompareStrings(informationPointID,
                                                 ((InformationPointRuleContext)other).informationPointID);
        }

        /// <summary>
        /// Returns false only when match type, class name, method name and the parameter type list
        /// all agree. For example, old params {int, string} against new {int, string} gives false,
        /// while old null against new {int} gives true. Both contexts must already have a method
        /// definition.
        /// </summary>
        internal virtual bool isNewTransformationNecessary(InformationPointRuleContext newRuleContext)
        {
            // Starts pessimistic, so any branch that does not prove equality leaves the result
            // true.
            bool needsTransformation = true;
            if
            (
            methodDefinition.getMatchType() == newRuleContext.methodDefinition.getMatchType()
            && StringOperations.eqOrNull(methodDefinition.getClassName(),
                             newRuleContext.methodDefinition.getClassName())
            && StringOperations.eqOrNull(methodDefinition.getMethodName(),
                             newRuleContext.methodDefinition.getMethodName())
            )
            {
                String[] oldMethodParamTypes = methodDefinition.getMethodParameterTypes();
                String[] newMethodParamTypes = newRuleContext.methodDefinition.getMethodParameterTypes();
                // A null parameter list equals only another null list. A non-null list needs a
                // non-null list of the same length whose entries match pairwise under eqOrNull.
                if (oldMethodParamTypes != null)
                {
                    if (newMethodParamTypes != null && oldMethodParamTypes.Length == newMethodParamTypes.Length)
                    {
                        needsTransformation = false;
                        for (int i = 0; i < oldMethodParamTypes.Length; i++)
                        {
                            if (!StringOperations.eqOrNull(oldMethodParamTypes[i], newMethodParamTypes[i]))
                            {
                                needsTransformation = true;
                                break;
                            }
                        }
                    }
                }
                else if (newMethodParamTypes == null)
                {
                    needsTransformation = false;
                }
            }
            return needsTransformation;
        }

        /// <summary>
        /// Copies the name, custom metrics and method definition but keeps this context's ID and
        /// aggregators.
        /// </summary>
        internal virtual void updateFrom(InformationPointRuleContext otherContext)
        {
            name = otherContext.name;
            InfoPointMetricDefinition[] oldCustomMetrics = customMetrics;
            // The replacement must happen before undefineDeletedCustomMetrics, which reads the new
            // array from the field.
            customMetrics = otherContext.customMetrics;
            undefineDeletedCustomMetrics(oldCustomMetrics);
            methodDefinition = otherContext.methodDefinition;
        }




        /// <summary>
        /// Observer callback: any argument other than a boxed true drops the aggregators, and a
        /// true argument leaves them as they are.
        /// </summary>
        public virtual void update(AlviRel.Utils.Wrappers.Observable o, object isAgentEnabled)
        {
            if (!isEnabled(isAgentEnabled))
            {
                aggregators = null;
            }
        }

        private static bool isEnabled(Object isAgentEnabled)
        {
            // A boxed bool matches the nullable bool pattern, so true and false unbox directly.
            // Null or any non-bool object falls through to false, which update treats as disabled.
            if (isAgentEnabled is bool?)
            {
                return (bool)isAgentEnabled;
            }
            return false;
        }
    }
}
