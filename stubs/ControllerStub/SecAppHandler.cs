using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ControllerStub
{
    /// <summary>
    /// /controller/secapp/... as the app agent's SecureApp service calls it (the security server,
    /// taken here too). authenticate answers a session of an hour to the controller credentials;
    /// register answers a node uuid and a policy whose one process-execute filter blocks the
    /// commands of BlockedCommands ('*' and '?' wildcards); events and vulnerabilities take any
    /// non-empty protobuf body (kept in Received), an empty one is a parsing error (400).
    /// </summary>
    internal sealed class SecAppHandler
    {
        private readonly ControllerServer _server;

        public SecAppHandler(ControllerServer server)
        {
            _server = server;
        }

        public StubResponse Authenticate(ReceivedRequest request)
        {
            return Json(new { response = _server.IsAuthorized(request) ? "3600" : "unauthorized", is_error = !_server.IsAuthorized(request) });
        }

        public StubResponse Register(ReceivedRequest request)
        {
            if (!_server.IsAuthorized(request))
            {
                return Json(new { response = "unauthorized", is_error = true });
            }
            var policy = new
            {
                version = "1",
                event_management_permissions = new
                {
                    event_include_permission_filter = new[]
                    {
                        new
                        {
                            permission = "FilePermission",
                            action = new[] { "execute" },
                            filters = new[] { new { name = "blocked commands", include_targets = _server.BlockedCommands.ToArray(), block = true, active = _server.BlockedCommands.Count > 0, message = "blocked by the stand-in's policy" } },
                        },
                    },
                },
                event_processing = new { event_batch_flush_size = 1, event_batch_flush_time_msec = 1000, event_retransmission_queue_size = 100, event_provide_stack = false },
            };
            return Json(new
            {
                is_error = false,
                node_uuid = Guid.NewGuid().ToString(),
                security_enabled = true,
                has_policy_content = true,
                policy_file_content = JsonConvert.SerializeObject(policy),
                response = "registered",
            });
        }

        public StubResponse Report(ReceivedRequest request)
        {
            return request.RawBody == null || request.RawBody.Length == 0
                ? new StubResponse(400, "empty payload")
                : Json(new { response = "accepted", is_error = false });
        }

        private static StubResponse Json(object answer)
        {
            return new StubResponse(200, JsonConvert.SerializeObject(answer), "application/json");
        }
    }
}
