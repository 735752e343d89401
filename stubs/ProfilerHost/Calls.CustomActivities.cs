// Part of the profiler host example (stand-in for the native profiler): custom activities (custom
// correlation), in coordinator mode. The activities are config.xml's <activities>; the coordinator gives
// their methods' instrumentation to the profiler (IPC 1) and the transformation ids with them to the agent
// (IPC 2). The queue, its work item and the worker are plain in-process objects.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using AlviRel.Agent.Communication.IPC;
using AlviRel.Agent.Conf;
using AlviRel.Agent.ManagedAPI;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace ProfilerHost
{
    public class HostWorkItem
    {
        public string Body;

        public string Header;
    }

    public class HostWorkQueue
    {
        private readonly Queue<HostWorkItem> _items = new Queue<HostWorkItem>();

        public string Name { get; set; }

        public void Send(HostWorkItem item)
        {
            _items.Enqueue(item);
        }

        public HostWorkItem Receive()
        {
            return _items.Dequeue();
        }
    }

    public class HostWorker
    {
        /// <summary>
        /// The request GUID and BT id of the transaction the item is handled in, if any.
        /// </summary>
        public string Handle(HostWorkItem item)
        {
            ICurrentTransactionContext transaction = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
            return "handled " + item.Body + " in " + (transaction == null ? "no BT" : transaction.getRequestGUID() + " btid=" + transaction.getTransaction()?.getId());
        }
    }

    internal static partial class Calls
    {
        /// <summary>
        /// The instrumentation the profiler gets from the coordinator (IPC 1), then a request sending a
        /// work item under the producer interceptor and a worker handling it under the consumer
        /// interceptor; prints the correlation header the producer wrote into the item.
        /// </summary>
        internal static object CustomActivities()
        {
            ProfilerConfiguration profiler = ((AgentCommunicator)DotNetAgent.Communicator).GetProfilerConfiguration(Process.GetCurrentProcess().Id, null, false);
            ((HostAgentApi)ManagedAgentApi.Instance).SendNewInstrumentations(new List<Instrumentation>(profiler.Instrumentations).ToArray());

            var queue = new HostWorkQueue { Name = "orders" };
            var item = new HostWorkItem { Body = "order 7" };
            string request = ErrorRequest("/shop/orders/queue", () => Program.Call(new[] { "CustomActivityProducerInterceptor" }, queue,
                typeof(HostWorkQueue).FullName, "Send", new object[] { item }, () =>
                {
                    queue.Send(item);
                    return null;
                }));

            HostWorkItem received = queue.Receive();
            var worker = new HostWorker();
            object handled = Program.Call(new[] { "CustomActivityConsumerInterceptor" }, worker, typeof(HostWorker).FullName, "Handle",
                new object[] { received }, () => worker.Handle(received));
            return request + ", " + handled + ", header " + received.Header;
        }
    }
}
