/*
 * Builds the HttpCommunicator used to send analytics data for a sink. When the sink has an event
 * service URL, the communicator targets that URL and uses basic authentication with the sink's
 * account name and access key. Proxy, TLS and SSL options then come from the controller's HTTP
 * settings, unless the sink names its own proxy. Without that URL, the communicator targets the
 * sink's HTTP server URL with most options turned off. In both cases only the scheme, host and
 * port of the URL are kept.
 */
using System;
using System.Net;
using System.Security;
using AlviRel.Controller_api.Communication.Http;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.service.analytics.writer;

namespace AlviRel.Agent.Analytics
{
    public static class SinkParameterExtensions
    {
        static readonly Log.LazyLogger Log = new(AlviRel.Utils.Logger.DotNetLogContext.REST + "ControllerConfigurationExtensions");

        /// <summary>
        /// A non-empty event service URL alone decides the agentless path; proxy and credential
        /// values play no part in this choice.
        /// </summary>
        private static bool IsAgentlessEnabled(SinkParameters sinkParameters)
        {
            return !string.IsNullOrEmpty(sinkParameters.getEventServiceUrl());
        }

        /// <summary>
        /// Returns null when no proxy host is set, which makes the agentless caller fall back to
        /// the controller's proxy. Credentials are attached if either the user or the password is
        /// non-empty, so a user with an empty password still produces a credential.
        /// </summary>
        private static WebProxy GetProxyHost(SinkParameters sinkParameters)
        {
            WebProxy defaultWebProxyForThisChain = null;
            var proxyHost = sinkParameters.getEventServiceProxyHost();
            var proxyPort = sinkParameters.getEventServiceProxyPort();

            if (!string.IsNullOrEmpty(proxyHost))
            {
                defaultWebProxyForThisChain = new WebProxy(proxyHost, proxyPort);
                Log.Trace($"Request (sink hashcode={sinkParameters.GetHashCode()}) is using proxy host={proxyHost} port={proxyPort}");

                var proxyUser = sinkParameters.getEventServiceProxyUser();
                var proxyPass = sinkParameters.getEventServiceProxyPassword();

                if (!string.IsNullOrEmpty(proxyUser) || !string.IsNullOrEmpty(proxyPass))
                {
                    defaultWebProxyForThisChain.Credentials = new NetworkCredential(proxyUser, proxyPass);
                }
            }

            return defaultWebProxyForThisChain;
        }

        public static HttpCommunicator CreateHttpCommunicator(this SinkParameters sinkParameters)
        {
            if (!IsAgentlessEnabled(sinkParameters))
            {
                return CreateHttpCommunicatorForAgent(sinkParameters);
            }

            return CreateHttpCommunicatorForAgentless(sinkParameters);
        }

        private static HttpCommunicator CreateHttpCommunicatorForAgentless(this SinkParameters sinkParameters)
        {
            var esUri = new Uri(sinkParameters.getEventServiceUrl());
            var realUri = new UriBuilder(esUri.Scheme, esUri.Host, esUri.Port).Uri;
            var httpSettings = DotNetAgent.Configuration.Controller.GetHttpSettings();

            HttpCommunicatorSettings settings = new HttpCommunicatorSettings(
                realUri,
                GetProxyHost(sinkParameters) ?? httpSettings.Proxy,
                httpSettings.UseTls12,
                httpSettings.SslCustomCheck,
                httpSettings.FlushDnsCacheOnError,
                httpSettings.ForceHttpWebRequest,
                new AuthenticationSettings(sinkParameters.getAccountName(), sinkParameters.getAccessKey(), AuthenticationSettings.AuthenticationType.ForceBasic),
                httpSettings.MutualSslSettings,
                sinkParameters.getConnectionTimeoutMillis());

            
            return HttpCommunicator.Create(settings);
        }

        private static HttpCommunicator CreateHttpCommunicatorForAgent(SinkParameters sinkParameters)
        {
            var esUri = new Uri(sinkParameters.getServerUrlHttp());
            var realUri = new UriBuilder(esUri.Scheme, esUri.Host, esUri.Port).Uri;

            // Proxy, TLS 1.2, the custom SSL check, DNS flushing, authentication and mutual SSL
            // are all left off or null here; only ForceHttpWebRequest and the timeout come from
            // configuration.
            HttpCommunicatorSettings settings = new HttpCommunicatorSettings(realUri,
                null,
                false,
                null,
                false,
                DotNetAgent.Configuration.Controller.ForceHttpWebRequest,
                null,
                null,
                sinkParameters.getConnectionTimeoutMillis());

            return HttpCommunicator.Create(settings);
        }
    }
}
