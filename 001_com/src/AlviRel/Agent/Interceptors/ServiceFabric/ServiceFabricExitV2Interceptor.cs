/*
 * Exit interceptor for v2 Service Fabric remoting. It shares all of its logic with the v1
 * interceptor through AServiceFabricExitInterceptor; only its name and the IsV2Remoting flag
 * differ.
 */
using AlviRel.Agent.Interceptors.ServiceFabric.Reflectors;
using AlviRel.Common.Utilities;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.ServiceFabric
{
    internal class ServiceFabricExitV2Interceptor : AServiceFabricExitInterceptor
    {
        public const string Name = "Azure Service Fabric Exit v2";

        public override string getName() { return Name; }

        /// <summary>
        /// This flag is the only switch between this class and the v1 interceptor.
        /// </summary>
        protected override bool IsV2Remoting { get; } = true;
    }
}
