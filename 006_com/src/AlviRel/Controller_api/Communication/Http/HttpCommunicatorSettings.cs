/*
 * Immutable bundle of what an HttpCommunicator needs: the target server, an optional proxy, TLS
 * and certificate-check options, credentials, mutual SSL and a connection timeout. The
 * one-argument constructor sets only the target, leaving the other references null and the flags
 * false. ConnectionTimeout is -1 unless the full constructor is given another value.
 */
using System;
using System.Net;

namespace AlviRel.Controller_api.Communication.Http;

public class HttpCommunicatorSettings
{
    public Uri TargetServer { get; }

    public WebProxy Proxy { get; }
    public bool UseTls12 { get; }
    public CustomSslCertificateCheckSettings SslCustomCheck { get; }
    /// <summary>
    /// ControllerConfigurationExtensions fills this from the configuration's high-availability
    /// flag.
    /// </summary>
    public bool FlushDnsCacheOnError { get; }
    public bool ForceHttpWebRequest { get; }

    public AuthenticationSettings Credentials { get; } = null;

    public MutualSslSettings MutualSslSettings { get; }
    
    /// <summary>
    /// -1 is the value used when no timeout is supplied.
    /// </summary>
    public int ConnectionTimeout { get; } = -1;

    public HttpCommunicatorSettings(Uri targetServer)
    {
        TargetServer = targetServer;
        ConnectionTimeout = -1;
    }

    public HttpCommunicatorSettings(Uri targetServer, WebProxy proxy, bool useTls12,
                                    CustomSslCertificateCheckSettings sslCustomCheck,
                                    bool flushDnsCacheOnError, bool forceHttpWebRequest, AuthenticationSettings credentials,
                                    MutualSslSettings mutualSslSettings, int connectionTimeout = -1)
    {
        TargetServer = targetServer;

        Proxy = proxy;
        UseTls12 = useTls12;
        SslCustomCheck = sslCustomCheck;
        FlushDnsCacheOnError = flushDnsCacheOnError;
        ForceHttpWebRequest = forceHttpWebRequest;

        Credentials = credentials;
        MutualSslSettings = mutualSslSettings;
        ConnectionTimeout = connectionTimeout;
    }
}
