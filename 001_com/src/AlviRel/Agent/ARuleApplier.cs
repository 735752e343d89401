using System.Collections.Generic;
using AlviRel.Agent.Conf;
using AlviRel.Agent.ManagedAPI;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.controller.api.dto;

namespace AlviRel.Agent
{
    /// <summary>
    /// Keeps the configurations of one kind of dynamic rule by id and, when the agent pushes
    /// configuration to the profiler, sends it the instrumentation they make.
    /// </summary>
    public abstract class ARuleApplier<T> where T : APersistentObject
    {
        private volatile Dictionary<long, T> configsById = new Dictionary<long, T>();

        /// <summary>
        /// The configurations replace the ones applied before.
        /// </summary>
        protected void ApplyRules(ICollection<T> configs)
        {
            Dictionary<long, T> byId = new Dictionary<long, T>();
            foreach (T config in configs)
            {
                byId[config.getId()] = config;
            }
            configsById = byId;
            if (DotNetAgent.Configuration.AgentPushConfig)
            {
                ManagedAgentApi.Instance.SendNewInstrumentation(PrepareReinstrumentationPayload(configs));
            }
        }

        /// <summary>
        /// The applied configuration with the id; null when there is none.
        /// </summary>
        protected T GetValue(long id)
        {
            T config;
            return configsById.TryGetValue(id, out config) ? config : null;
        }

        protected abstract Instrumentation PrepareReinstrumentationPayload(ICollection<T> configs);
    }
}
