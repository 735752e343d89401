/*
 * Defines the JSON shape of the standalone agent configuration and a way to print it with secrets
 * hidden. StandaloneAgentConfig holds controller, application, analytics, instrumentor and filter
 * sections, and its With* methods return a section, creating it first if absent.
 * ToStringMaskedSensitiveData serializes with SensitiveDataResolver, which gives each property
 * marked with SensitiveDataAttribute that attribute's MaskingValueProvider. The output then shows
 * "****" while the object itself keeps the real value.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using AlviRel.Log;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace AlviRel.Agent.Conf.Standalone
{
    /// <summary>
    /// Internal, immutable object that provides a value by ignoring the target object.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    class MaskingValueProvider<T>: IValueProvider
    {
        /// <summary>
        /// Value returned for every target; fixed at construction.
        /// </summary>
        private readonly T _placeHolder;

        public MaskingValueProvider(T placeHolder)
        {
            _placeHolder = placeHolder;
        }

        /// <summary>
        /// Only reading is supported: a serializer that tried to populate a masked property through
        /// this provider would throw, so the resolver suits output, not parsing.
        /// </summary>
        public void SetValue(object target, object value)
        {
            throw new NotSupportedException();
        }

        public object GetValue(object target)
        {
            return _placeHolder;
        }
    }
    
    
    /// <summary>
    /// Marks a property that should not be serialized with a default masking value provider.
    /// </summary>
    /// <seealso cref="MaskingValueProvider{T}"/>
    /// <seealso cref="SensitiveDataResolver"/>
    [AttributeUsage(AttributeTargets.Property)]
    internal class SensitiveDataAttribute: Attribute
    {
        /// <summary>
        /// Each attribute instance builds its own provider, always holding the string "****".
        /// </summary>
        public SensitiveDataAttribute()
        {
            ValueProvider = new MaskingValueProvider<string>("****");
        }

        public IValueProvider ValueProvider { get; }
    }
    
    /// <summary>
    /// A custom resolver for JSON serializer that detects the <see cref="SensitiveDataAttribute"/> and replaces the property value with a masking value provider.
    /// </summary>
    /// <seealso cref="MaskingValueProvider{T}"/>
    /// <seealso cref="SensitiveDataAttribute"/>
    public class SensitiveDataResolver : DefaultContractResolver
    {
        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Agent.Conf.Standalone.SensitiveDataResolver");

        /// <summary>
        /// Called by the serializer while it builds a type's contract, once per member; fields and
        /// unmarked properties get the base property unchanged.
        /// </summary>
        protected override JsonProperty CreateProperty(MemberInfo member,
            MemberSerialization memberSerialization)
        {
            var prop = base.CreateProperty(member, memberSerialization);

            // Only worry about PropertyInfos
            if (!(member is PropertyInfo pi))
                return prop;

            // Inherit is false, so the attribute must be declared on this property itself, not on
            // an overridden base member.
            if (!pi.IsDefined(typeof(SensitiveDataAttribute), false) ||
                !(pi.GetCustomAttributes(typeof(SensitiveDataAttribute), false)[0] is SensitiveDataAttribute attribute))
                return prop;

            // Replace the default value provider with something that
            // returns a masked string
            prop.ValueProvider = attribute.ValueProvider;

            return prop;
        }
    }


    
    
    public class StandaloneAgentAnalyticsConfig
    {
        public string host { get; set; }
        /// <summary>
        /// Stays -1 when the JSON omits port, whereas StandaloneAgentControllerConfig.port defaults
        /// to 0.
        /// </summary>
        public int port { get; set; } = -1;
        public bool ssl { get; set; }
        
    }
    
    public class StandaloneAgentApplicationConfig
    {
        public string name { get; set; }
        public string tier { get; set; }
        public string node { get; set; }

        public bool reusenodename { get; set; }
        public string nodenameprefix { get; set; }
        public string uniquehostid { get; set; }
        
    }
    

    public class StandaloneAgentInstrumentorConfig
    {
        /// <summary>
        /// Both lists start empty, so readers need no null check when the JSON leaves them out.
        /// </summary>
        public List<string> enable { get; set; } = new List<string>();
        public List<string> disable { get; set; } = new List<string>();
        public string customCorrelationConfig { get; set; }
    }

    
    public class StandaloneAgentConfig
    {
        public StandaloneAgentControllerConfig controller { get; set; }
        public StandaloneAgentApplicationConfig application { get; set; }
        public StandaloneAgentAnalyticsConfig analytics { get; set; }
        
        /// <summary>
        /// Read and written under the hyphenated name; the lowercase properties in these classes
        /// keep their C# names in JSON.
        /// </summary>
        [JsonProperty("config-override-path")]
        public string ConfigOverridePath { get; set; }

        /// <summary>
        /// Get-or-create: assigns a new section only when none exists and returns the stored one,
        /// so repeated calls share one instance. Example: config.WithController().WithProxy()
        /// builds both levels when they are absent.
        /// </summary>
        public StandaloneAgentControllerConfig WithController()
        {
            return controller = controller ?? new StandaloneAgentControllerConfig();
        }

        public StandaloneAgentApplicationConfig WithApplication()
        {
            return application = application ?? new StandaloneAgentApplicationConfig();
        }
        
        public StandaloneAgentAnalyticsConfig WithAnalytics()
        {
            return analytics = analytics ?? new StandaloneAgentAnalyticsConfig();
        }

        public string ToStringMaskedSensitiveData()
        {
            // Masking applies only through this resolver; serializing the same object with other
            // settings writes the real password.
            return JsonConvert.SerializeObject(this, Formatting.Indented, new JsonSerializerSettings
            {
                ContractResolver = new SensitiveDataResolver()  // apply masking for sensitive data
            });
        }

        /// <summary>
        /// Starts as an empty section, and the filter lists below as empty lists, so they can be
        /// read without null checks when the JSON omits them.
        /// </summary>
        public StandaloneAgentInstrumentorConfig instrumentors { get; set; } = new StandaloneAgentInstrumentorConfig();
        
        [JsonProperty("sensitive-data-filters")] 
        public List<StandaloneSensitiveDataFilterConfig> SensitiveDataFilters { get; set; } = new List<StandaloneSensitiveDataFilterConfig>();
        [JsonProperty("sensitive-url-filters")]
        public List<StandaloneSensitiveUrlFilterConfig> SensitiveUrlFilters { get; set; } = new List<StandaloneSensitiveUrlFilterConfig>();
        [JsonProperty("sensitive-message-filters")]
        public List<StandaloneSensitiveMessageFilterConfig> SensitiveMessageFilters { get; set; } = new List<StandaloneSensitiveMessageFilterConfig>();
    }
    

    
    public class StandaloneAgentControllerConfig
    {
        public string host { get; set; }
        public int port { get; set; }

        public string account { get; set; }
        
        /// <summary>
        /// In this file only password carries the attribute; account and the other controller
        /// fields print as they are.
        /// </summary>
        [SensitiveData]
        public string password { get; set; }
        
        public bool ssl { get; set; }
        public bool enable_tls12 { get; set; }
        
        [JsonProperty("certfile")]
        public string SslCertificateFile { get; set; }
        
        [JsonProperty("certdir")]
        public string SslCertificateDirectory { get; set; }

        public StandaloneAgentProxyConfig proxy { get; set; }
        public StandaloneAgentSSLMutualAuthentication ssl_mutual_auth { get; set; }
        

        /// <summary>
        /// Same get-or-create pattern as the With* methods on StandaloneAgentConfig.
        /// </summary>
        public StandaloneAgentProxyConfig WithProxy()
        {
            return proxy = proxy ?? new StandaloneAgentProxyConfig();
        }
    }
    
}
