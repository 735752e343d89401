namespace com.alvirel.ee.util.httpclient
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A class to wrap HTTP Collection parameters.
    /// </summary>
    internal class HTTPClientConstants
    {
        // ~ Static fields/initializers
        // ---------------------------------------------

        public const string MAX_CONNECTIONS_PER_HOST_PROPERTY = "com.alvirel.httpclientwrapper.maxConnectionsPerHost";
        /// <summary>
        /// The default caps each host at 4 pooled connections, below the overall cap of 20, so one
        /// slow host cannot take the whole pool.
        /// </summary>
        public const int DEFAULT_MAX_CONNECTIONS_PER_HOST = 4;

        public const string MAX_TOTAL_CONNECTIONS_PROPERTY = "com.alvirel.httpclientwrapper.maxTotalConnections";
        public const int DEFAULT_MAX_TOTAL_CONNECTIONS = 20;

        public const string CONNECTION_TIMEOUT_PROPERTY = "com.alvirel.httpclientwrapper.connectionTimeout";
        /// <summary>
        /// 5000 ms bounds only the connect phase; reads are bounded on their own by
        /// DEFAULT_READ_TIMEOUT.
        /// </summary>
        public const int DEFAULT_CONNECTION_TIMEOUT_MILLIS = 5000;


        /// <summary>
        /// Configures the value for SO_SNDBUF.
        /// See the javadoc for {@link Socket#setSendBufferSize(int)} 
        /// for its meaning and accepted values.
        /// </summary>
        public const string SOCKET_SEND_BUFFER_SIZE = "com.alvirel.httpclientwrapper.socketSendBufferSize";
        /// <summary>
        /// The default send buffer size.
        /// </summary>
        public const int DEFAULT_SOCKET_SEND_BUFFER_SIZE = 32 * 1024;

        /// <summary>
        /// Configures the value for SO_RCVBUF.
        /// See the javadoc for {@link Socket#setReceiveBufferSize(int)} 
        /// for its meaning and accepted values.
        /// </summary>
        public const string SOCKET_RECEIVE_BUFFER_SIZE = "com.alvirel.httpclientwrapper.socketReceiveBufferSize";
        ///<summary>
        /// The default receive buffer size.
        /// </summary>
        public const int DEFAULT_SOCKET_RECEIVE_BUFFER_SIZE = 32 * 1024;

        public const string READ_TIMEOUT_PROPERTY = "com.alvirel.httpclientwrapper.readTimeout";
        /// <summary>
        /// 60000 ms, twelve times the connect timeout, since a reply may be slow once the
        /// connection is open.
        /// </summary>
        public const int DEFAULT_READ_TIMEOUT = 60000;

        // interval for cleaning connection in millis
        public const int CONN_CLEAN_INTERVAL = 30000;

        /// <summary>
        /// The alvirel.http.* keys set the agent's outbound proxy, apart from the connection pool
        /// keys below that share the word proxy.
        /// </summary>
        public const string AD_PROXY_HOST_PROPERTY = "alvirel.http.proxyHost";
        public const string AD_PROXY_PORT_PROPERTY = "alvirel.http.proxyPort";
        public const string AD_PROXY_USER_PROPERTY = "alvirel.http.proxyUser";
        /// <summary>
        /// Holds the path of a file that contains the proxy password, not the password itself.
        /// </summary>
        public const string AD_PROXY_PASSWORD_FILE_PROPERTY = "alvirel.http.proxyPasswordFile";

        /* These below 2 are part of connection pool settings, not proxy settings. */
        public const string PROXY_HOST_PROPERTY = "com.alvirel.httpclientwrapper.proxyHost";
        public const string PROXY_PORT_PROPERTY = "com.alvirel.httpclientwrapper.proxyPort";
        public const string AD_PROXY_PREEMPTIVE_AUTH_PROPERTY = "alvirel.http.preemptiveProxyAuth";

        // Adding the check for us to avoid communication issues with packet shaping network device like the Serengeti.
        // These devices match IP address(the local address is not changed, hence no need of explicit bind.)
        // to java agent device address while imposing traffic shaping.
        public const string AD_SOCKET_NO_LOCAL_BIND_PROPERTY = "alvirel.agent.socket.no.local.bind";

        /// <summary>
        /// Every value from here to the end of the class is compared as an exact string, so
        /// spelling and case must stay as they are.
        /// </summary>
        public const string FIPS_MODE = "FIPS mode";

        public const string PKIX = "PKIX";

        public const string ALVIREL_SSL_KEYMANAGER_FACTORY_ALGORITHM = "alvirel.agent.ssl.keymanager.factory.algorithm";

        /// <summary>
        /// Authentication headers are retained by default during redirection.
        /// </summary>
        public const string AD_RETAIN_AUTH_HEADERS_PROPERTY = "alvirel.http.retainAuthHeaders";
        /// <summary>
        /// Default value of retain authentication headers config.
        /// </summary>
        public const bool AD_RETAIN_AUTH_HEADERS_DEFAULT = true;

        /** TLS protocols that are allowed. The order of this array defines their priority */
        public static readonly IList<string> tlsVersions = new List<string>() { "TLSv1.2", "DTLSv1.2", "TLSv1.1", "TLSv1.3", "TLSv1", "DTLSv1.0", "NONE" };

        /// <summary>
        /// The generic protocol name used when building the socket factory, apart from the
        /// versioned names in tlsVersions.
        /// </summary>
        public const string TLS_PROTOCOL = "TLS"; // Used while creating the logical connection socket factory

        /// <summary>
        /// The local socket binding for use with preferred TLS Protocol.
        /// </summary>
        public const string TLS_v1_0 = "TLSv1";
        /// <summary>
        /// These values repeat entries of tlsVersions; change both together or lookups by constant
        /// will miss the list.
        /// </summary>
        public const string TLS_v1_1 = "TLSv1.1";
        public const string TLS_v1_2 = "TLSv1.2";
        public const string TLS_v1_3 = "TLSv1.3";
        /* DTLS1.0 protocol version:  (equivalent to TLS 1.1) */
        public const string DTLS_v1_0 = "DTLSv1.0";
        /* DTLS 1.2 protocol version: (equivalent to TLS 1.2) */
        public const string DTLS_v1_2 = "DTLSv1.2";

        /// <summary>
        /// NONE is in both tlsVersions and disallowedTLSVersions, so a check against the disallowed
        /// list rejects it.
        /// </summary>
        public const String NONE = "NONE";

        /** List of TLS protocols that are explicitly disallowed. */
        public static readonly IList<string> disallowedTLSVersions = new List<string>() { "SSLv3", "SSLv2Hello", "NONE" };

        /// <summary>
        /// These two values repeat entries of disallowedTLSVersions and must stay in step with it.
        /// </summary>
        public const string SSL_v_2_hello = "SSLv2Hello";
        public const string SSL_v3 = "SSLv3";
    }
}
