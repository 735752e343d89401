/*
 * Assigns small integer context ids to custom transformations and resolves them back, where each
 * transformation is keyed by an original long id and a transformation type. Generators made by
 * CreateTypedInstrumentationMapper share the mapper's two dictionaries and its counter, all
 * guarded by _syncRoot, so asking again for the same pair returns the same id. CreateConfiguration
 * exports the current map, and the dictionary constructor loads such a map back and continues
 * numbering after the highest loaded id.
 */
using System.Collections.Generic;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent
{
    internal class CustomTransformationContextIdMapper : ICustomTransformationIdResolver
    {
        /// <summary>
        /// Fixes one transformation type, so callers pass only the original id.
        /// </summary>
        private class ContextIdGenerator : IContextIdGenerator
        {
            private readonly CustomTransformation.Types.CustomTransformationType _transformationType;

            private readonly CustomTransformationContextIdMapper _mapper;

            public ContextIdGenerator(CustomTransformationContextIdMapper mapper, CustomTransformation.Types.CustomTransformationType transformationType)
            {
                _transformationType = transformationType;
                _mapper = mapper;
            }

            public int AssignContextId(long originalId)
            {
                // Locks on the owner's root because the lookup, the counter increment and both
                // inserts must happen as one step; otherwise two threads could give one
                // transformation two ids, or leave the two dictionaries out of step.
                lock (_mapper._syncRoot)
                {
                    var transformation = new CustomTransformation()
                    {
                        OriginalId = originalId,
                        Type = _transformationType
                    };

                    int contextId;
                    // The lookup relies on CustomTransformation equality and hashing, so a pair
                    // already seen, whether from any generator or from a loaded configuration,
                    // gets its existing id back.
                    if (_mapper._backwardMap.TryGetValue(transformation, out contextId))
                    {
                        return contextId;
                    }
                    contextId = _mapper._nextId++;
                    _mapper._map.Add(contextId, transformation);
                    _mapper._backwardMap.Add(transformation, contextId);
                    return contextId;
                }
            }
        }

        /// <summary>
        /// A fresh mapper hands out ids 10, 11, 12 and so on.
        /// </summary>
        private const int FirstCustomTransformationId = 10;

        private readonly object _syncRoot = new object();
        private readonly Dictionary<int, CustomTransformation> _map = new Dictionary<int, CustomTransformation>();
        private readonly Dictionary<CustomTransformation, int> _backwardMap = new Dictionary<CustomTransformation, int>();
        private int _nextId = FirstCustomTransformationId;

        public CustomTransformationContextIdMapper() {}

        public CustomTransformationContextIdMapper(IDictionary<int, CustomTransformation> transformations)
        {
            if (transformations == null)
            {
                return;
            }

            // Starting from 9 keeps new ids at 10 or above even when every loaded id is lower:
            // loaded keys {3} give 10, keys {10, 25} give 26, and an empty dictionary leaves 10.
            var maxId = _nextId - 1;
            foreach (var x in transformations)
            {
                _map.Add(x.Key, x.Value);
                // Dictionary.Add throws on a duplicate key, so two entries holding equal
                // transformations make the constructor fail.
                _backwardMap.Add(x.Value, x.Key);
                if (x.Key > maxId)
                {
                    maxId = x.Key;
                }
            }
            _nextId = maxId + 1;
        }

        public IContextIdGenerator CreateTypedInstrumentationMapper(CustomTransformation.Types.CustomTransformationType type)
        {
           return new ContextIdGenerator(this,type);
        }

        public Dictionary<int, CustomTransformation> CreateConfiguration()
        {
            var result = new Dictionary<int, CustomTransformation>();
            lock (_syncRoot)
            {
                foreach (var x in _map)
                {
                    // Filled under the lock so the result reflects one consistent state of the
                    // map; its shape matches what the dictionary constructor accepts.
                    result.Add(x.Key, x.Value.Clone());
                }
            }
            return result;
        }

        public long? ResolveCustomTransformationId(int transformationContextId)
        {
            lock (_syncRoot)
            {
                CustomTransformation transformation;
                if (_map.TryGetValue(transformationContextId, out transformation))
                {
                    return transformation.OriginalId;
                }
            }
            // Null means the id was never assigned or loaded.
            return null;
        }
    }
}
