/*
 * Bridges an intercepted call to the info-point processor. The integer transformation id is
 * resolved to its info-point config, and the config's id, name, method definition and metric
 * definitions are copied into a new rule context. The call data, thrown exception, return value
 * and timing are then passed on with that context.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint
{
    internal class POJOInformationPointInterceptorHelper
    {
        internal static void processFromTransformationId(int transformationId, object invokedObject, string className,
                                                string methodName, object[] paramValues, Exception thrownException,
                                                object returnValue, int timeTaken, IRequestDataStore requestDataStore, ILogger logger)
        {

            InfoPointGathererConfig infoPointGathererConfig = InfoPointRuleApplier.getInfoPointContextFromIntId(transformationId);
            InformationPointRuleContext ipRuleContext = null;
            // When no config resolves, the rule context stays null and processFor is still called
            // with null.
            if (infoPointGathererConfig != null)
            {
                // The config's id is converted to a string to key the rule context.
                ipRuleContext = new InformationPointRuleContext(Convert.ToString(infoPointGathererConfig.getId()));
                ipRuleContext.setName(infoPointGathererConfig.getName());
                ipRuleContext.setMethodDefinition(infoPointGathererConfig.getMethodDefinition());
                ipRuleContext.setCustomMetrics(infoPointGathererConfig.getMetricDefinitions());
            }

            POJOInformationPointInterceptor.processFor(ipRuleContext, invokedObject,
                    className, methodName, paramValues, thrownException, returnValue, timeTaken, requestDataStore);
        }
    }
}
