/*
 * Keeps, per environment, when it registered and which config template it was assigned, each
 * stamped in milliseconds since 1970, and answers the deployer routes with protobuf messages built
 * through PayloadEntries. The environment name is the seventh segment of the path, unescaped. An
 * environment never registered or assigned gets time 0, and Configuration then answers only that
 * zero timestamp. Register keeps the first registration time and leaves it unchanged on later
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ControllerStub
{
    /// <summary>
    /// /controller/rest/v1/deployer/environment/{env}/...: the configuration templates assigned to
    /// machines (protobuf com.alvirel.deployer.api messages). update-time answers when the
    /// environment registered, configuration/update-time when its template was assigned,
    /// configuration the template (Configuration {timestamp = 1; dot_net_agent = 2 {timestamp = 1;
    /// conf = 3 {config = 1}}}), register (EnvironmentIdentity {name = 1}) records the environment
    /// and answers Result {status = 2: OK}.
    /// </summary>
    internal sealed class DeployerHandler
    {
        private const string Protobuf = "application/x-protobuf";
        private readonly Dictionary<string, long> _registeredAt = new Dictionary<string, long>();
        private readonly Dictionary<string, KeyValuePair<long, string>> _templates = new Dictionary<string, KeyValuePair<long, string>>();

        public void Assign(string environment, string configXml)
        {
            lock (_templates)
            {
                _templates[environment] = new KeyValuePair<long, string>(Now(), configXml);
            }
        }

        public bool HasTemplate(string environment)
        {
            lock (_templates)
            {
                return _templates.ContainsKey(environment);
            }
        }

        public StubResponse EnvironmentUpdateTime(ReceivedRequest request)
        {
            long time;
            lock (_registeredAt)
            {
                _registeredAt.TryGetValue(Environment(request), out time);
            }
            return Answer(PayloadEntries.Int64(1, time));
        }

        public StubResponse ConfigurationUpdateTime(ReceivedRequest request)
        {
            return Answer(PayloadEntries.Int64(1, Template(request).Key));
        }

        public StubResponse Configuration(ReceivedRequest request)
        {
            var template = Template(request);
            if (template.Value == null)
            {
                return Answer(PayloadEntries.Int64(1, 0));
            }
            byte[] conf = PayloadEntries.Field(1, Encoding.UTF8.GetBytes(template.Value));
            byte[] dotNetAgent = PayloadEntries.Int64(1, template.Key).Concat(PayloadEntries.Field(3, conf)).ToArray();
            return Answer(PayloadEntries.Int64(1, template.Key).Concat(PayloadEntries.Field(2, dotNetAgent)).ToArray());
        }

        public StubResponse Register(ReceivedRequest request)
        {
            lock (_registeredAt)
            {
                if (!_registeredAt.ContainsKey(Environment(request)))
                {
                    _registeredAt.Add(Environment(request), Now());
                }
            }
            return Answer(PayloadEntries.Int64(2, 0));
        }

        private KeyValuePair<long, string> Template(ReceivedRequest request)
        {
            lock (_templates)
            {
                KeyValuePair<long, string> template;
                _templates.TryGetValue(Environment(request), out template);
                return template;
            }
        }

        private static string Environment(ReceivedRequest request)
        {
            return Uri.UnescapeDataString(request.Path.Split('/')[6]);
        }

        private static long Now()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        private static StubResponse Answer(byte[] message)
        {
            return new StubResponse(200, message, Protobuf);
        }
    }
}
