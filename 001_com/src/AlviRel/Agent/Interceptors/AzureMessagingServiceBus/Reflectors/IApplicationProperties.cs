/*
 * Offers one Add(key, value) view over application properties. It lists two RuntimeTarget entries:
 * the AMQP PropertiesMap type and a plain string-to-object IDictionary.
 */
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus;

#nullable enable

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors
{
    [NugetPackage("Microsoft.Azure.Amqp")]
    [RuntimeTarget("Microsoft.Azure.Amqp.Framing.PropertiesMap, Microsoft.Azure.Amqp")]
    [RuntimeTarget("System.Collections.Generic.IDictionary<System.String,System.Object>")]
    public interface IApplicationProperties
    {
        /// <summary>
        /// The signature matches IDictionary&lt;string, object&gt;.Add, the second listed target.
        /// </summary>
        public void Add(string key, Object value);
    }
}
