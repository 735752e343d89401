/*
 * Defines the JSON shapes of two replies read through Newtonsoft.Json: a registration reply with a
 * node identifier, flags and optional policy text, and a generic reply with only a response string
 * and an error flag.
 */
using Newtonsoft.Json;

namespace AlviRel.Agent.Services.SecureApp
{

    public class RegistrationResponseMessage
    {
        [JsonProperty("is_error")]
        public bool IsError { get; set; }
        [JsonProperty("node_uuid")]
        public string NodeUuid { get; set; }
        [JsonProperty("has_policy_content")]
        public bool HasPolicyContent { get; set; }
        /// <summary>
        /// Policy text arrives as a plain string and is not parsed by this class.
        /// </summary>
        [JsonProperty("policy_file_content")]
        public string PolicyFileContent { get; set; }

        [JsonProperty("security_enabled")]
        public bool SecurityEnabled { get; set; }

        [JsonProperty("response")]
        public string Response { get; set; }
    }

    public class CaldenexGenericResponse
    {
        [JsonProperty("response")]
        public string Response { get; set; }


        [JsonProperty("is_error")]
        public bool IsError { get; set; }
    }
}
