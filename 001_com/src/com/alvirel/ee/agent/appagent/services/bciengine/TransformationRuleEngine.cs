using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;

namespace com.alvirel.ee.agent.appagent.services.bciengine
{
    public class TransformationRuleEngine : ITransformationRuleEngine
    {
        /// <summary>
        /// Keyed by transformation id. Holds at most one entry per id, so a later registration
        /// replaces the earlier one.
        /// </summary>
        private readonly Dictionary<int, TransformationInfo> _transformationInfos;

        public TransformationRuleEngine()
        {
            _transformationInfos = new Dictionary<int, TransformationInfo>();
        }

        public void AddTransformationInfo(TransformationInfo info)
        {
            // The indexer overwrites an existing id instead of throwing as Add would. A
            // re-registration keeps only the latest info.
            _transformationInfos[info.getTransformationId()] = info;
        }

        /// <summary>
        /// Returns the TransformationInfo registered for the given transformation id,
        /// or null if none is registered.
        /// <para/>
        /// NOTE that this function is called many, many times per second so it should
        /// not result in any synchronous calls (disk I/O, remote call, etc).
        /// </summary>
        public TransformationInfo getTransformationInfo(int transformationId)
        {
            // TryGetValue leaves value null when the id is absent, so unknown ids return null
            // rather than throwing.
            _transformationInfos.TryGetValue(transformationId, out var value);
            return value;
        }

        public void setTransformerDisabled(bool transformerDisabled)
        {
            // not implemented for .NET
        }
    }
}
