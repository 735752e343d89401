/*
 * Covers how container metadata is fetched and read. A local HttpListener plays the cluster agent
 * and answers one JSON request, after which the service's getters return the fields it parsed. The
 * nested Probe exposes ContainerInfoFetchService's protected static helpers. These read settings
 * from environment variables, read files, and strip the runtime prefix from container ids.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using com.alvirel.ee.agent.util.container;
using Xunit;

namespace AlviRel.Coordinator.Tests.Agent
{
    public class ContainerInfoTests
    {
        [Fact]
        public void ClusterAgentAnswerGivesTheContainerMetadata()
        {
            int port = InstanceCounterTests.FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            string requested = null;
            // Serves exactly one request on a background task and records its path and query, so
            // the test can check both the request URL and the parsed answer.
            var serve = Task.Run(() =>
            {
                var context = listener.GetContext();
                requested = context.Request.Url.PathAndQuery;
                byte[] body = Encoding.UTF8.GetBytes("{\"containerId\":\"3f2a\",\"namespace\":\"prod\",\"podUID\":\"pod-7\",\"kind\":\"Deployment\",\"uid\":\"dep-1\"}");
                context.Response.StatusCode = 200;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            try
            {
                // The pod name, container name and namespace passed here reappear as query
                // parameters in the expected URL, which also ends with version=v2.
                using (var service = new ContainerInfoClusterAgentApiService(new ClusterAgentApiConnector("127.0.0.1:" + port, "web-1", "app", "prod")))
                {
                    service.ExtractMetadataFromService();
                    // Waits up to 10 s for the single request to have been served before reading
                    // the results.
                    Assert.True(serve.Wait(10000));
                    Assert.Equal("/containerid?podname=web-1&containername=app&namespace=prod&version=v2", requested);
                    Assert.Equal("3f2a", service.getContainerId());
                    Assert.Equal("pod-7", service.getPodUid());
                    Assert.Equal("Deployment", service.getWorkloadKind());
                    Assert.Equal("dep-1", service.getWorkloadKindUid());
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void SettingsComeFromTheVariableThenTheProperty()
        {
            // The property name has dots, but it is found through an environment variable spelled
            // in the same way with underscores, as the next lines set up.
            const string variable = "ALVIREL_TEST_CONTAINER_SETTING";
            const string property = "alvirel.test.container.property";
            try
            {
                Environment.SetEnvironmentVariable(variable, "from-variable");
                Environment.SetEnvironmentVariable("alvirel_test_container_property", "from-property");
                // With both set, the variable wins.
                Assert.True(Probe.Prop(variable, property, out string value));
                Assert.Equal("from-variable", value);

                Environment.SetEnvironmentVariable(variable, null);
                // With the variable cleared, the property's value is used.
                Assert.True(Probe.Prop(variable, property, out value));
                Assert.Equal("from-property", value);

                Environment.SetEnvironmentVariable("alvirel_test_container_property", null);
                // With neither set, the result is false and the value is an empty string. A null
                // property name also gives false.
                Assert.False(Probe.Prop(variable, property, out value));
                Assert.Equal(string.Empty, value);
                Assert.False(Probe.Prop(variable, null, out value));
            }
            finally
            {
                Environment.SetEnvironmentVariable(variable, null);
                Environment.SetEnvironmentVariable("alvirel_test_container_property", null);
            }
        }

        [Fact]
        public void FilesGiveTheirTextOrTheirPath()
        {
            string dir = Path.Combine(Path.GetTempPath(), "alvirel-sa-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(Path.Combine(dir, "namespace"), "shop\n");
                // The trailing newline is trimmed from the text. Passing true returns the file's
                // full path instead of its text, and a missing file gives false with a null value.
                Assert.True(Probe.File(dir, "namespace", false, out string value));
                Assert.Equal("shop", value);
                Assert.True(Probe.File(dir, "namespace", true, out value));
                Assert.Equal(Path.Combine(dir, "namespace"), value);
                Assert.False(Probe.File(dir, "token", false, out value));
                Assert.Null(value);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void RuntimePrefixIsDroppedFromContainerIds()
        {
            // Everything up to and including "://" is dropped, and an id with no prefix comes back
            // unchanged.
            Assert.Equal("9ab1", Probe.Format("docker://9ab1"));
            Assert.Equal("77cd", Probe.Format("containerd://77cd"));
            Assert.Equal("77cd", Probe.Format("77cd"));
        }

        /// <summary>
        /// Reaches the protected helpers the fetch services share.
        /// </summary>
        private abstract class Probe : ContainerInfoFetchService
        {
            private Probe() : base(null)
            {
            }

            public static bool Prop(string variable, string property, out string value) => CheckAndInitProp(variable, property, out value, true);

            public static bool File(string dir, string name, bool path, out string value) => CheckFileAndInitProp(dir, name, path, out value);

            public static string Format(string id) => FormatContainerId(id);
        }
    }
}
