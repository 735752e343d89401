using System;
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Coordinator;
using AlviRel.Log;
using System.Net.Http;

namespace com.alvirel.ee.agent.util.container
{
    internal class ClusterAgentApiConnector : ApiConnector
    {
        private static LazyLogger Log = new LazyLogger("com.alvirel.container.KubeAPIConnector");
        public ClusterAgentApiConnector(string serverAndPort, string hostname, string containerName, string ns)
        {
            this.Communicator = HttpCommunicator.Create(
                new HttpCommunicatorSettings(
                new Uri("http://" + serverAndPort),
                null,
                false,
                null,
                false,
                false,
                null,
                null,
                -1));

            // Values are joined as given, e.g. host web-1, container app and namespace prod give
            // containerid?podname=web-1&containername=app&namespace=prod&version=v2.
            this.Target = new Uri("containerid?podname=" + hostname + "&containername=" + containerName + "&namespace=" + ns + "&version=v2", UriKind.Relative);
        }

        public override HttpCommunicator Communicator { get; }

        public override Uri Target { get; }
    }
}
