/*
 * Runs the analytics writer against an HttpListener on a free local port. A background thread
 * answers each request with the next queued status, or 200 when the queue is empty, and keeps the
 * bodies of successful posts to the sink path. Each test builds a started writer master with
 * Start, writes records, and calls destroy(true) before it reads the received bodies and the
 * master's counters. xUnit creates a new instance for each test, so each test gets its own
 * listener, port and queues. Dispose closes the listener, which ends the serving thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AlviRel.Controller_api.Communication.Http;
using com.alvirel.ee.service.analytics.common;
using com.alvirel.ee.service.analytics.workspace;
using com.alvirel.ee.service.analytics.writer;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.system;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// The analytics writer: records written through a workspace reach the analytics agent's
    /// HTTP endpoint (a listener on this machine) as JSON arrays.
    /// </summary>
    public class AnalyticsWriterTests : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string agentUrl;
        /// <summary>
        /// Bodies of posts to the sink path that were answered 200; the serving thread adds to this
        /// under its lock.
        /// </summary>
        private readonly List<string> received = new List<string>();
        /// <summary>
        /// Statuses to answer with, one per request in arrival order; both the tests and the
        /// serving thread lock it.
        /// </summary>
        private readonly Queue<int> statuses = new Queue<int>();
        private readonly Thread serverThread;

        public AnalyticsWriterTests()
        {
            int port = FreePort();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            agentUrl = "http://localhost:" + port + "/v2/sinks/bt";
            serverThread = new Thread(Serve) { IsBackground = true };
            serverThread.Start();
            // Shortens the pause between send attempts to 10 ms, so the retry after a failed post
            // comes quickly.
            SystemUtils.SetSystemProperty(SinkParameters.PROP_SEND_ATTEMPT_PAUSE_MILLIS, "10");
        }

        public void Dispose()
        {
            listener.Close();
        }

        [Fact]
        public void RecordsFlushedThroughTheWorkspaceArriveAsOneJsonArray()
        {
            WriterMaster master = Start(WriterParameters.Builder.start().end());
            Workspace workspace = new LocalWorkspace(master);

            workspace.getStringBuilder().Append("{\"a\":1}");
            Assert.True(workspace.flushStringBuilder());
            workspace.getStringBuilder().Append("{\"b\":2}");
            Assert.True(workspace.flushStringBuilder());
            Assert.Equal(0, workspace.getStringBuilder().Length);

            // destroy(true) comes before the asserts, so the sends and counters are read only
            // after the master has shut down; no sink is still running afterwards.
            master.destroy(true);

            string all = string.Join("", received.ToArray());
            Assert.StartsWith("[", all);
            Assert.Contains("{\"a\":1}", all);
            Assert.Contains("{\"b\":2}", all);
            Assert.Equal(2, master.getNumSentMessages());
            Assert.Equal(0, master.getNumRunningSinks());
        }

        [Fact]
        public void ARecordOverTheSizeLimitIsDroppedAndCounted()
        {
            // The limit is 8 bytes: the 14-byte record {"too":"long"} exceeds it, while {} (2
            // bytes) fits.
            WriterMaster master = Start(WriterParameters.Builder.start().setMaxMessageSizeBytes(8).end());

            // flush returns false for the oversized record; it is counted as dropped for size, not
            // as dropped for a full queue.
            Assert.False(master.flush(new StringBuilder("{\"too\":\"long\"}")));
            Assert.True(master.flush(new StringBuilder("{}")));
            master.destroy(true);

            Assert.Equal(1, master.getNumDroppedMsgsSizeExceeded());
            Assert.Equal(0, master.getNumDroppedMsgsQueueFull());
            Assert.DoesNotContain("too", string.Join("", received.ToArray()));
            Assert.Equal(1, master.getNumSentMessages());
        }

        [Fact]
        public void AFailedPostIsRetriedAndCountedAsASendError()
        {
            lock (statuses)
            {
                // The first request is answered 500 and its body is not kept, so the record only
                // shows up in received if the writer sends it again.
                statuses.Enqueue(500);
            }
            WriterMaster master = Start(WriterParameters.Builder.start().end());

            Assert.True(master.flush(new StringBuilder("{\"c\":3}")));
            master.destroy(true);

            Assert.Contains("{\"c\":3}", string.Join("", received.ToArray()));
            Assert.Equal(1, master.getNumSentMessages());
            // The 500 counts as one send error, and the repeated post counts as the one sent
            // message.
            Assert.Equal(1, master.getNumSendErrors());
        }

        private WriterMaster Start(WriterParameters parameters)
        {
            WriterMaster master = new HttpWriterMaster(parameters, SinkParameters.Builder.start().setServerUrlHttp(agentUrl).end());
            master.start();
            return master;
        }

        private void Serve()
        {
            // GetContext throws once Dispose closes the listener, and the catch then returns,
            // which ends the background thread.
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                int status = 200;
                lock (statuses)
                {
                    if (statuses.Count > 0)
                    {
                        status = statuses.Dequeue();
                    }
                }
                // Only successful posts to the sink path are kept, so a post answered with an
                // error leaves no body behind.
                if (status == 200 && context.Request.Url.AbsolutePath == "/v2/sinks/bt")
                {
                    using (StreamReader reader = new StreamReader(context.Request.InputStream))
                    {
                        lock (received)
                        {
                            received.Add(reader.ReadToEnd());
                        }
                    }
                }
                context.Response.StatusCode = status;
                // Closing the response sends the status back to the writer.
                context.Response.Close();
            }
        }

        internal static int FreePort()
        {
            // Binding to port 0 lets the OS choose a free loopback port; it is read back and
            // released so the listener can use it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// The agent's writer master in agent mode (DotNetWriteMaster's HttpSink branch), with the
        /// communicator pointed at the sink parameters' server.
        /// </summary>
        internal class HttpWriterMaster : WriterMaster
        {
            private readonly HttpCommunicator communicator;

            internal HttpWriterMaster(WriterParameters parameters, SinkParameters sinkParameters) : base(parameters, sinkParameters)
            {
                // One communicator per master, built from the sink parameters' server URL; every
                // sink task the master creates shares it.
                communicator = HttpCommunicator.Create(new HttpCommunicatorSettings(new Uri(sinkParameters.getServerUrlHttp())));
            }

            protected internal override SinkWriterTask getNewSinkWriterTask(long inputPollMillis, ADBlockingQueue<byte[]> pendingWriteByteBuffers, byte[] asyncTaskStopPoisonInput, Pool<byte[]> pool, SinkParameters sinkParameters, IAgentAtomicLong numDroppedMessages)
            {
                // Each task wraps an HttpSink over the master's pending-buffer queue, stop input
                // and buffer pool, and gets the send batch maximum from the sink parameters.
                return new SinkWriterTask(new HttpSink(communicator, inputPollMillis, pendingWriteByteBuffers, asyncTaskStopPoisonInput, pool, sinkParameters), sinkParameters.getSendBatchMax());
            }
        }
    }
}
