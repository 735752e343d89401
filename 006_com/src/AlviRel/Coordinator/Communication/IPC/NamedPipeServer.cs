/*
 * Serves requests over a named pipe. The constructor creates a scheduler and queues a Listener on
 * it at once. The Listener builds the pipe name, then repeatedly creates a server stream instance,
 * waits for a client and hands the connected stream to the scheduler as a Connection. Each
 * Connection reads one command and payload, passes them to the command handler delegate supplied
 * by the owner, writes the returned bytes and disposes the stream. The ready event is set once an
 * instance passes the ownership check, and WaitForNamedPipeReady waits on that event.
 */
using System;
using System.Diagnostics;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using AlviRel.Agent.Communication.IPC.Proto;
using AlviRel.Agent.Conf;
using AlviRel.Common.Utilities;
using AlviRel.Shared.Communication.IPC;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.util.csspecific.scheduler;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using AlviRel.Log;
using System.IO;
using com.alvirel.ee.agent.configuration.spi;

namespace AlviRel.Coordinator.Communication.IPC
{
    internal class NamedPipeServer : ANamedPipe
    {
        /// <summary>
        /// The same executor runs the long-lived Listener and every Connection it queues.
        /// </summary>
        private readonly IAgentScheduledThreadPoolExecutor _scheduler;
        private readonly AIpc.CommandHandlerDelgate _commandHandler;

        private readonly AgentSchedulerThreadPoolExecutorFactory
            _agentSchedulerThreadPoolExecutorFactory;

        // Event signaled once a server is ready to accept connections
        private readonly ManualResetEvent _namedPipeReady = new ManualResetEvent(false);

        /// <summary>
        /// The event is manual-reset and is never reset, so once it is set every later call returns
        /// true at once.
        /// </summary>
        internal bool WaitForNamedPipeReady(int timeOut)
        {
            return _namedPipeReady.WaitOne(timeOut);
        }

        private bool SetNamedPipeReady()
        {
            return _namedPipeReady.Set();
        }

        /// <summary>
        /// Creates an instance of the IPC server. Server will be waiting
        /// for client connections as soon this is constructed.
        /// </summary>
        /// <param name="validatePipeOwnership">validated that the named pipe owner works for .NET IPC </param>
        internal NamedPipeServer(ILogger logger, AIpc.CommandHandlerDelgate commandHandler,
            bool validatePipeOwnership = true) : base(logger, validatePipeOwnership)
        {
            _commandHandler = commandHandler;
            _agentSchedulerThreadPoolExecutorFactory = new AgentSchedulerThreadPoolExecutorFactory(
                new AgentExecutorFactory());
            _scheduler =
                _agentSchedulerThreadPoolExecutorFactory.createExecutor(1, "IPC", (System.Collections.Generic.IList<AgentThreadListener>)null,
                    (ILogger)null);
            // Queued with zero delay, so the listener may start accepting before the constructor
            // returns.
            _scheduler.schedule(new Listener(this, validatePipeOwnership), 0, AgentTimeUnit.SECONDS);
        }

        /// <summary>
        /// Starts no scheduler or listener: _scheduler and _commandHandler stay null, and the ready
        /// event is never set through this instance.
        /// </summary>
        internal NamedPipeServer() : base(null, true)
        {
        }

        protected virtual string GeneratePipeName()
        {
            string pipeName;
            // Outside Azure, the name uses PipeNameFormat with an empty suffix. On an Azure web
            // app, a WebJob uses its WEBJOBS_NAME as the suffix. Otherwise the Azure format
            // combines WEBSITE_IIS_SITE_NAME with the current process id, so each process gets its
            // own pipe.
            if (!SystemInformation.IsAzureWebApp())
            {
                pipeName = string.Format(PipeNameFormat, string.Empty);
            }
            else
            {
                string webJobsName = Environment.GetEnvironmentVariable("WEBJOBS_NAME");
                if (string.IsNullOrEmpty(webJobsName))
                {
                    pipeName = string.Format(PipeNameFormatAzureApp,
                        Environment.GetEnvironmentVariable("WEBSITE_IIS_SITE_NAME"), Process.GetCurrentProcess().Id);
                }
                else
                {
                    pipeName = string.Format(PipeNameFormat, webJobsName);
                }
            }
            return pipeName;
        }

        private void HandleRequest(Stream strm)
        {

            try
            {
                Command cmd;
                // Reads the command and its payload. Anything thrown while reading, handling or
                // writing is logged as a warning, and the client then gets no response bytes.
                byte[] req = GetRequestMessage(strm, out cmd);

                // Once the command has been read, invoke it...
                byte[] response = _commandHandler(cmd, req);

                // The stream is not closed here; the calling Connection disposes it after this
                // returns.
                strm.Write(response, 0, response.Length);
                strm.Flush();

                Log.Trace($"wrote {response.Length} bytes of response payload");
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "problem reading request");
            }
        }

        private class Listener : IAgentRunnable
        {
            private readonly NamedPipeServer _server;
            private readonly bool _validatePipeOwnership;

            protected internal Listener(NamedPipeServer server, bool validatePipeOwnership)
            {
                _server = server;
                _validatePipeOwnership = validatePipeOwnership;
            }

            public void run()
            {
                _server.Log.Info("starting named pipe server");
                string pipeName = _server.GeneratePipeName();

                _server.Log.Info($"named pipe = {pipeName}");
                // Loops forever, creating a fresh server instance per client, so a new connection
                // can be accepted while earlier ones are still being handled on the scheduler.
                while (true)
                {
                    // Network logons are denied. Authenticated users can read and write, and only
                    // the current owner may create further instances of the pipe. Pipe security
                    // exists on Windows only.
                    PipeSecurity acl = null;
                    if (OsPlatformUtils.IsWindows)
                    {
                        acl = new PipeSecurity();
                        acl.AddAccessRule(new PipeAccessRule(
                            new SecurityIdentifier(WellKnownSidType.NetworkSid, null),
                            PipeAccessRights.FullControl,
                            AccessControlType.Deny));
                        acl.AddAccessRule(new PipeAccessRule(
                            new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null),
                            PipeAccessRights.ReadWrite,
                            AccessControlType.Allow));
                        // This line is the cause NamedPipe can't be created after IIS restart
                        acl.AddAccessRule(new PipeAccessRule(WindowsIdentity.GetCurrent().Owner, PipeAccessRights.CreateNewInstance, AccessControlType.Allow));
                    }

                    // MaxAllowedServerInstances lets each pass open another instance under the
                    // same name while earlier instances are still connected. It uses byte mode
                    // with 4096-byte in and out buffers, and the ACL is null off Windows.
                    NamedPipeServerStream stream = new NamedPipeServerStream(
                        pipeName
                        , PipeDirection.InOut
                        , NamedPipeServerStream.MaxAllowedServerInstances
                        , PipeTransmissionMode.Byte
                        , PipeOptions.Asynchronous
                        , 4096
                        , 4096
                        , acl);

                    // If the ownership check fails, the listener exits for good: no further
                    // instances are created, and if this was the first pass, the ready event is
                    // never set.
                    if (!_server.ValidatePipeOwnership(stream))
                    {
                        return;
                    }

                    // Runs on every pass, but only the first call changes the event's state.
                    _server.SetNamedPipeReady(); // Indicates that the named pipe is ready to accept connections

                    // Wait for a client to connect
                    stream.WaitForConnection();

                    // Handing the stream off lets the loop go straight back to creating the next
                    // instance.
                    _server._scheduler.schedule(new Connection(stream, _server), 0, AgentTimeUnit.SECONDS);
                }
            }

            private class Connection : IAgentRunnable
            {
                private readonly NamedPipeServer _server;
                private readonly NamedPipeServerStream _stream;

                protected internal Connection(NamedPipeServerStream stream, NamedPipeServer server)
                {
                    _stream = stream;
                    _server = server;
                }

                public void run()
                {
                    // The raw handle value is used only as an id in the log lines.
                    int handle = (int)_stream.SafePipeHandle.DangerousGetHandle();
                    _server.Log.Trace($"starting pipe connection ({handle:X})");
                    try
                    {
                        // Disposing after a single HandleRequest means each connection carries
                        // exactly one request and one reply.
                        using (_stream)
                        {
                            _server.HandleRequest(_stream);
                            _server.Log.Trace($"named pipe ({handle:X}) disconnected");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors that escape HandleRequest or disposal are logged here, and the
                        // closing trace in finally runs either way.
                        _server.Log.Warn(ex, $"problem with connection named pipe ({handle:X})");
                    }
                    finally
                    {
                        _server.Log.Trace($"named pipe ({handle:X}) closed");
                    }
                }
            }
        }
    }
}
