using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AlviRel.Agent.Communication.IPC.Proto;
using AlviRel.Utils.Communication;
using ControllerStub;
using Xunit;

namespace AlviRel.Coordinator.Tests
{
    /// <summary>
    /// The coordinator's instance counter takes a heap shot of a Mono process running with the log
    /// profiler's heap shots on demand (the controller stand-in here) and counts its instances per
    /// class; a process without them is not counted.
    /// </summary>
    public class InstanceCounterTests
    {
        /// <summary>
        /// A loopback port free at the time of the call; the other tests take theirs here too.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void HeapShotOfAProfiledProcessCountsItsInstancesPerClass()
        {
            Assert.Null(HeapshotInstanceCounter.ProfilerOptions(Process.GetCurrentProcess().Id));

            string output = Path.Combine(Path.GetTempPath(), "heapshot-" + Guid.NewGuid() + ".mlpd");
            string arguments = "--profile=log:heapshot=ondemand,port=" + FreePort() + ",output=" + output + " "
                + typeof(ControllerServer).Assembly.Location + " --port " + FreePort();
            using (Process stub = Process.Start(new ProcessStartInfo("mono", arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                try
                {
                    stub.StandardOutput.ReadLine();
                    IInstanceCounter counter = new HeapshotInstanceCounter();
                    GetInstanceCountsResponse counts = counter.GetInstanceCounts(stub.Id);

                    InstanceInfo server = counts.Instances.Single(i => i.ClassName == "ControllerStub.ControllerServer");
                    Assert.Equal(1UL, server.Count);
                    Assert.True(server.ShallowSize > 0);
                }
                finally
                {
                    stub.Kill();
                    stub.WaitForExit();
                    File.Delete(output);
                }
            }
        }
    }
}
