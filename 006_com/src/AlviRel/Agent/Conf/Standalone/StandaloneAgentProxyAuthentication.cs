/*
 * Plain settings objects for a standalone agent's proxy, proxy credentials, mutual TLS certificate
 * and sensitive-data, message and URL filters. They are mapped to and from JSON through
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace AlviRel.Agent.Conf.Standalone
{
    public class  StandaloneAgentProxyAuthentication
    {
        public string username { get; set; }
        /// <summary>
        /// Only the password carries the SensitiveData marker among the proxy credential fields.
        /// </summary>
        [SensitiveData]
        public string password { get; set; }
        public string domain { get; set; }
    }

    public class  StandaloneAgentProxyConfig
    {
        public string host { get; set; }
        public int port { get; set; }
        public StandaloneAgentProxyAuthentication authentication { get; set; }
        /// <summary>
        /// Returns the existing authentication object, or creates and stores one, so callers can
        /// set credentials without a null check. Repeated calls return the same instance.
        /// </summary>
        public StandaloneAgentProxyAuthentication WithAuthentication()
        {
            return authentication ?? (authentication = new StandaloneAgentProxyAuthentication());
        }
    }

    public class  StandaloneAgentSSLMutualAuthentication
    {
        public bool enabled { get; set; }
        public string certificate { get; set; }
    }
    
    /// <summary>
    /// JsonProperty maps hyphenated JSON keys such as "applies-to" onto these PascalCase
    /// properties. The lower-case classes above rely on their own property names instead.
    /// </summary>
    public class StandaloneSensitiveDataFilterConfig
    {
       [JsonProperty("applies-to")]
        public string AppliesTo { get; set; }

        [JsonProperty("match-type")]
        public string MatchType { get; set; }

        [JsonProperty("match-pattern")]
        public string MatchPattern { get; set; }
    }

    public class StandaloneSensitiveMessageFilterConfig
        {
        [JsonProperty("message-type")]
        public string MessageType { get; set; }

        [JsonProperty("match-type")]
        public string MatchType { get; set; }

        [JsonProperty("match-pattern")]
        public string MatchPattern { get; set; }

        [JsonProperty("redaction-regex")]
        public string RedactionRegex { get; set; }
    }
    
    public class StandaloneSensitiveUrlFilterConfig
    {
        [JsonProperty("delimiter")]
        public string Delimiter { get; set; }

        [JsonProperty("segment")]
        public string Segment { get; set; }

        [JsonProperty("match-filter")]
        public string MatchFilter { get; set; }

        [JsonProperty("match-pattern")]
        public string MatchPattern { get; set; }

        [JsonProperty("param-pattern")]
        public string ParamPattern { get; set; }
    }
}
