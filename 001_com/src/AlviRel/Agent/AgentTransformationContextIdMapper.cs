/*
 * Maps transformation context ids to custom transformation entries and answers a lookup with that
 * entry's OriginalId, or null when the id is unknown. Lookups and updates take the same lock, and
 * updates only add or overwrite keys, so entries are never removed once mapped.
 */
using System.Collections.Generic;

namespace AlviRel.Agent
{
    public class AgentTransformationContextIdMapper : ICustomTransformationIdResolver
    {
        private readonly Dictionary<int, Conf.CustomTransformation> _map = new Dictionary<int, Conf.CustomTransformation>();
        private readonly object _syncRoot = new object();

        /// <summary>
        /// The constructor goes through Update, so the initial set follows the same locked merge as
        /// later updates.
        /// </summary>
        public AgentTransformationContextIdMapper(IDictionary<int, Conf.CustomTransformation> transformations)
        {
            Update(transformations);
        }

        public long? ResolveCustomTransformationId(int transformationContextId)
        {
            lock (_syncRoot)
            {
                if (_map.TryGetValue(transformationContextId, out var original))
                {
                    return original.OriginalId;
                }
            }
            return null;
        }

        public void Update(IDictionary<int, Conf.CustomTransformation> transformations)
        {
            lock (_syncRoot)
            {
                foreach (var t in transformations)
                {
                    _map[t.Key] = t.Value;
                }
            }
        }
    }
}
