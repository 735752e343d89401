using System.Collections.Generic;
using com.alvirel.ee.transactiondefinition.config.xml;

namespace com.alvirel.ee.rest.controller.request
{
    /// <summary>
    /// The features the controller says it supports for this agent, by feature name; a feature it
    /// does not name is not supported.
    /// </summary>
    public class AgentSupportedFeatures
    {
        /// <summary>
        /// The name of the secure application service, which the controller turns on as a feature.
        /// </summary>
        public const string SecureAppFeature = "secapp";

        private readonly Dictionary<string, bool> _features;

        public AgentSupportedFeatures() : this(new Dictionary<string, bool>())
        {
        }

        public AgentSupportedFeatures(Dictionary<string, bool> features)
        {
            _features = features;
        }

        public bool EnableSecureApp => IsSupported(SecureAppFeature);

        public bool supportsServiceMonitoring()
        {
            return IsSupported(SupportedFeatureNames.SERVICE_MONITORING);
        }

        private bool IsSupported(string feature)
        {
            bool supported;
            return _features.TryGetValue(feature, out supported) && supported;
        }
    }
}
