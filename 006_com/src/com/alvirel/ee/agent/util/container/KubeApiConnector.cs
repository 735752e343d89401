using System;
using AlviRel.Controller_api.Communication.Http;

namespace com.alvirel.ee.agent.util.container
{
    /// <summary>
    /// Reads this pod from the Kubernetes API server with the service account's token, trusting
    /// the service account's CA certificate.
    /// </summary>
    internal class KubeApiConnector : ApiConnector
    {
        public KubeApiConnector(string kubernetesHost, string kubernetesPort, string certificatePath, string token, string ns, string podName)
        {
            Communicator = HttpCommunicator.Create(
                new HttpCommunicatorSettings(
                new Uri("https://" + kubernetesHost + ":" + kubernetesPort),
                null,
                true,
                new CustomSslCertificateCheckSettings(certificatePath, null),
                false,
                false,
                new AuthenticationSettings(null, token, AuthenticationSettings.AuthenticationType.ForceBearer),
                null,
                -1));
            // The namespace and pod name go into the path as given, with no escaping.
            Target = new Uri("api/v1/namespaces/" + ns + "/pods/" + podName, UriKind.Relative);
        }

        public override HttpCommunicator Communicator { get; }

        public override Uri Target { get; }
    }
}
