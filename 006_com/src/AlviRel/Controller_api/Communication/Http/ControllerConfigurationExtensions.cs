/*
 * Translates the agent's controller configuration into HTTP communicator settings and, through
 * CreateHttpCommunicator, into a ready communicator. GetHttpSettings builds the target URI, an
 * optional proxy with optional credentials, TLS options that count only when SSL is on, and Basic
 * credentials when a username is set. It then packs all of these into one settings object.
 */
using System;
using System.Net;

using AlviRel.Agent.Conf;

namespace AlviRel.Controller_api.Communication.Http;

internal static class ControllerConfigurationExtensions
{
    public static HttpCommunicator CreateHttpCommunicator(this ControllerConfiguration controllerConfiguration)
    {
        return HttpCommunicator.Create(GetHttpSettings(controllerConfiguration));
    }

    public static HttpCommunicatorSettings GetHttpSettings(this ControllerConfiguration controllerConfiguration)
    {
        var uri = new UriBuilder(controllerConfiguration.UseSsl ? "https" : "http", controllerConfiguration.Host,
                                 controllerConfiguration.Port).Uri;

        WebProxy proxy = null;
        if (controllerConfiguration.UseProxy)
        {
            proxy = new WebProxy(controllerConfiguration.ProxyHost, controllerConfiguration.ProxyPort);
            if (controllerConfiguration.UseProxyAuthentication)
            {
                proxy.Credentials = new NetworkCredential(controllerConfiguration.ProxyUserName, controllerConfiguration.ProxyPassword,
                                                          controllerConfiguration.ProxyDomain);
            }
        }

        var useTls12 = false;
        CustomSslCertificateCheckSettings customCheckSettings = null;
        MutualSslSettings mutualSslSettings = null;

        // With UseSsl false, TLS 1.2, custom certificate checks and mutual auth stay false or
        // null, even if they are set in the configuration.
        if (controllerConfiguration.UseSsl)
        {
            useTls12 = controllerConfiguration.EnableTls12;
            if (controllerConfiguration.TrustedSslCertificateProvided())
            {
                customCheckSettings =
                    new CustomSslCertificateCheckSettings(controllerConfiguration.SslCertificateFile,
                                                          controllerConfiguration.SslCertificateDirectory);
            }
            if (controllerConfiguration.UseSslMutualAuth)
            {
                mutualSslSettings = new MutualSslSettings(controllerConfiguration.SslMutualAuthCertificate);
            }
        }

        // A null or empty username means no credentials are sent. Otherwise the password is paired
        // with ForceBasic.
        var credentials = string.IsNullOrEmpty(controllerConfiguration.Username)
                              ? null
                              : new AuthenticationSettings(controllerConfiguration.Username,
                                                           controllerConfiguration.Password,
                                                           AuthenticationSettings.AuthenticationType.ForceBasic);

        // UseHighavailability is passed as the flush-DNS-on-error flag. The connection timeout is
        // not passed, so it keeps its default of -1.
        return new HttpCommunicatorSettings(uri, proxy, useTls12, customCheckSettings,
                                            controllerConfiguration.UseHighavailability,
                                            controllerConfiguration.ForceHttpWebRequest, credentials, mutualSslSettings);

    }
}
