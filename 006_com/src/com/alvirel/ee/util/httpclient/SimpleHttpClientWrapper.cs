/*
 * The wrapper builds one HttpClient in its constructor and keeps it until shutdown disposes it.
 * Every numeric setting comes through GetInt, which falls back to the HTTPClientConstants default
 * for a value that is missing, unparsable or not positive. The parameterless constructor passes
 * null properties and SSL off, so it gets all defaults and no client certificate.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using AlviRel.Agent.java.util;
using AlviRel.Log;

namespace com.alvirel.ee.util.httpclient
{
    /// <summary>
    /// An HttpClient set up from the agent's connection properties (HTTPClientConstants keys):
    /// connect and read timeouts and connections per host, with a client certificate when SSL
    /// client authentication is on.
    /// </summary>
    public class SimpleHttpClientWrapper : ISimpleHttpClientWrapper
    {
        private readonly HttpClient _httpClient;

        public SimpleHttpClientWrapper() : this(null, false, null, null, false, null, null, null, null, null)
        {
        }

        internal SimpleHttpClientWrapper(ILogger logger, bool sslEnabled, string keystoreFileName, string keystorePassword,
            bool useSslClientAuth, string asymmetricKeysStoreFilename, string asymmetricKeysStorePassword,
            Properties connectionProperties, string asymmetricKeyPassword, string asymmetricKeyAlias)
        {
            var handler = new HttpClientHandler
            {
                MaxConnectionsPerServer = GetInt(connectionProperties, HTTPClientConstants.MAX_CONNECTIONS_PER_HOST_PROPERTY, HTTPClientConstants.DEFAULT_MAX_CONNECTIONS_PER_HOST)
            };
            if (sslEnabled && useSslClientAuth && !string.IsNullOrEmpty(asymmetricKeysStoreFilename))
            {
                try
                {
                    // The key password is tried first; the store password is used only when the
                    // key password is null, not when it is wrong.
                    handler.ClientCertificates.Add(new X509Certificate2(asymmetricKeysStoreFilename, asymmetricKeyPassword ?? asymmetricKeysStorePassword));
                }
                catch (Exception e)
                {
                    // A certificate that fails to load is logged and skipped, so the client is
                    // still built without one; with no logger the failure is silent.
                    logger?.Warn(e, $"Could not load the client certificate {asymmetricKeysStoreFilename}");
                }
            }
            int connectTimeout = GetInt(connectionProperties, HTTPClientConstants.CONNECTION_TIMEOUT_PROPERTY, HTTPClientConstants.DEFAULT_CONNECTION_TIMEOUT_MILLIS);
            // Example: a connect timeout of 5000 and a read timeout of 30000 give a Timeout of 35
            // seconds.
            int readTimeout = GetInt(connectionProperties, HTTPClientConstants.READ_TIMEOUT_PROPERTY, HTTPClientConstants.DEFAULT_READ_TIMEOUT);
            // HttpClient has one timeout for the whole exchange, so connect and read add up.
            _httpClient = new HttpClient(handler) { Timeout = TimeSpan.FromMilliseconds(connectTimeout + readTimeout) };
        }

        public void shutdown()
        {
            // This is the only place the client is disposed; after it, the wrapper's client throws
            // ObjectDisposedException if used again.
            _httpClient.Dispose();
        }

        private static int GetInt(Properties properties, string key, int defaultValue)
        {
            int value;
            // Parsing uses the invariant culture with NumberStyles.Integer, which allows
            // surrounding white space and a sign. Example: " 20 " gives 20, while "0", "-5",
            // "abc", a value too large for int or a null from getProperty all give defaultValue.
            return properties != null && int.TryParse(properties.getProperty(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) && value > 0
                ? value
                : defaultValue;
        }
    }
}
