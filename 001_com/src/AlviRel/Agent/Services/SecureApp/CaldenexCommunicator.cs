/*
 * Talks to the security server for the SecureApp service over HTTP. Start creates the communicator
 * from the factory and Stop disposes it; every call in between goes through Post. Post sends to a
 * path under controller/secapp/ and maps the HTTP status either to a JSON-deserialized response or
 * to one of the CaldenexCommunicatorExceptions. Calls made before Start or after Stop fail as
 * retryable errors. Register records the server-issued NodeUuid, which later callers read from the
 * property.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using AlviRel.Controller_api.Communication;
using AlviRel.Log;
using Google.Protobuf;
using Newtonsoft.Json;
using TorbeRen;

namespace AlviRel.Agent.Services.SecureApp
{
    /// <summary>
    /// The SecureApp service's connection to the security server, reached over the controller
    /// connection (DefaultHttpCommunicatorFactory, the controller's host and credentials): the
    /// registration is a ManagementRequest, reports are posted as protobuf, and the server answers
    /// in JSON (RegistrationResponseMessage, CaldenexGenericResponse).
    /// </summary>
    internal class CaldenexCommunicator : ICaldenexCommunicator
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.agent.secapp.CaldenexCommunicator");

        private const string ProtobufContentType = "application/x-protobuf";

        private readonly IHttpCommunicatorFactory _httpCommunicatorFactory;
        private readonly IAgentConfiguration _configuration;
        /// <summary>
        /// Null until Start and again after Stop; Post checks it on every call.
        /// </summary>
        private IHttpCommunicator _httpCommunicator;

        public CaldenexCommunicator(IHttpCommunicatorFactory httpCommunicatorFactory, IAgentConfiguration configuration)
        {
            _httpCommunicatorFactory = httpCommunicatorFactory ?? throw new ArgumentNullException(nameof(httpCommunicatorFactory));
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public string NodeUuid { get; private set; }

        public void Start()
        {
            // Both factory arguments are passed as null.
            _httpCommunicator = _httpCommunicatorFactory.Create(null, null);
        }

        public void Stop()
        {
            _httpCommunicator?.Dispose();
            _httpCommunicator = null;
        }

        /// <summary>
        /// The server answers the session time in seconds.
        /// </summary>
        public TimeSpan Authenticate()
        {
            // Sends an empty body with no content type. A non-OK status never reaches the check
            // below, because Post throws for it.
            var response = Post<CaldenexGenericResponse>("authenticate", new byte[0], null);
            if (response.IsError)
            {
                throw new CaldenexCommunicatorExceptions.AuthenticationException(response.Response);
            }
            // The response text is parsed as a number of seconds; e.g. "1800" gives 30 minutes.
            return TimeSpan.FromSeconds(double.Parse(response.Response));
        }

        public CaldenexRegistration Register(string agentType, string agentVersion, bool securityEnabled)
        {
            // Only the part of the controller user name after its first '@' is the account; e.g.
            // "name@acct" gives "acct". A name without '@' is used whole, since IndexOf returns
            // -1.
            var request = new ManagementRequest
            {
                EpochMsec = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                App = _configuration.ApplicationName ?? string.Empty,
                Tier = _configuration.TierName ?? string.Empty,
                Node = _configuration.NodeName ?? string.Empty,
                AccountName = _configuration.Controller.Username.Substring(_configuration.Controller.Username.IndexOf('@') + 1),
                AgentType = agentType,
                AgentBuildVersion = agentVersion ?? string.Empty,
                IsEnabled = securityEnabled,
            };
            // Registration sends protobuf and reads a RegistrationResponseMessage from JSON; an
            // error answer is raised as an AuthenticationException.
            var response = Post<RegistrationResponseMessage>("register", request.ToByteArray(), ProtobufContentType);
            if (response.IsError)
            {
                throw new CaldenexCommunicatorExceptions.AuthenticationException(response.Response);
            }
            NodeUuid = response.NodeUuid;
            Log.Info($"Registered with the security server as node {NodeUuid}, security enabled = {response.SecurityEnabled}");
            return new CaldenexRegistration(response);
        }

        public bool ReportVulnerabilityData(IMessage vulnerabilityData)
        {
            // True unless the OK answer is flagged as an error; non-OK statuses arrive as
            // exceptions from Post.
            return !Post<CaldenexGenericResponse>("vulnerabilities", vulnerabilityData.ToByteArray(), ProtobufContentType).IsError;
        }

        /// <summary>
        /// 413 and 400 answers are the server refusing the batch's size or content; a lost
        /// connection is retried by the dispatcher once the server is back.
        /// </summary>
        public bool ReportSecurityEventBatch(IMessage securityEventBatch)
        {
            var response = Post<CaldenexGenericResponse>("events", securityEventBatch.ToByteArray(), ProtobufContentType);
            if (response.IsError)
            {
                Log.Warn($"The security server refused the event batch: {response.Response}");
            }
            return !response.IsError;
        }

        private T Post<T>(string call, byte[] data, string contentType) where T : class
        {
            // Read once into a local; with no communicator, the call fails as retryable.
            var communicator = _httpCommunicator ?? throw new CaldenexCommunicatorExceptions.RetryableCommunicationError("The security server connection is not started");
            // Stays 0 if Send returns without invoking the callback; that lands in the default
            // case as a retryable "0" error.
            HttpStatusCode status = 0;
            string body = null;
            try
            {
                // The path is relative, so it resolves against the communicator's base address.
                // The callback captures the status and the UTF-8 body and returns true.
                communicator.Send(data, new Uri("controller/secapp/" + call, UriKind.Relative), "POST", contentType, null, null, null, (code, stream) =>
                {
                    status = code;
                    body = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                    return true;
                });
            }
            catch (WebException e) when (e.Response is HttpWebResponse refused)
            {
                status = refused.StatusCode;
                body = new StreamReader(refused.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
            catch (Exception e)
            {
                // Any other failure, including a WebException with no response, becomes retryable,
                // keeping only the message.
                throw new CaldenexCommunicatorExceptions.RetryableCommunicationError(e.Message);
            }
            // The switch sits outside the try, so its exceptions reach the caller unchanged
            // instead of being rewrapped by the catch-all.
            switch (status)
            {
                case HttpStatusCode.OK:
                    // The body is parsed as JSON even when the request was sent as protobuf.
                    return JsonConvert.DeserializeObject<T>(body);
                case HttpStatusCode.RequestEntityTooLarge:
                    throw new CaldenexCommunicatorExceptions.PayloadSizeExceededException(body);
                case HttpStatusCode.BadRequest:
                    throw new CaldenexCommunicatorExceptions.PayloadParsingException(body);
                default:
                    // e.g. a 503 answer with the body "busy" raises a retryable error reading "503
                    // busy".
                    throw new CaldenexCommunicatorExceptions.RetryableCommunicationError($"{(int)status} {body}");
            }
        }
    }
}
