// Part of the profiler host example (stand-in for the native profiler): work handed to another thread
// or continuation inside an ASP.NET request, as the rewritten framework methods run it (TaskScheduler.QueueTask,
// Task.ExecuteWithThreadLocal, Task.FinishContinuations), with an HTTP exit call made on the pool thread.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;

namespace ProfilerHost
{
    internal static partial class Calls
    {
        /// <summary>
        /// Inside one ASP.NET request, an HTTP exit call on another thread after each hand-off: a task
        /// ("Task Schedule" on QueueTask, "Task Execute" on ExecuteWithThreadLocal, "Task End" on
        /// FinishContinuations), a thread-pool work item ("Forking Thread Pool Instance Tracker" on
        /// ThreadPoolWorkQueue.Enqueue, the CLR4 callback tracker on Dequeue, "Forking Thread Pool
        /// Execution Tracker" on ExecuteWorkItem), a started thread ("Forking Thread Start Instance
        /// Tracker" on Thread.Start, "Forking Thread Start Execution Tracker" on
        /// ThreadHelper.ThreadStart_Context) and an await ("Awaiter Announcement" on the awaiter's
        /// UnsafeOnCompleted, "MoveNextRunner Execute" on MoveNextRunner.Run). The activities the
        /// hand-offs register are awaited first, so the request's second run is tracked.
        /// </summary>
        internal static object ThreadHandOffs()
        {
            string component = TransactionMonitoringService.getTransactionMonitor().getConfigChannel().getComponentName();
            AwaitAsyncRegistrations("Asynchronous Operation", "Thread Pool Correlation@" + component, "Thread.Start Correlation@" + component);
            return Listened("/async/handoffs", url =>
            {
                RunTask(url + "ontask");
                RunWorkItem(url + "onpool");
                RunThread(url + "onthread");
                Awaiting(url + "onawait").Wait(TimeSpan.FromSeconds(20));
            });
        }

        private static void AwaitAsyncRegistrations(params string[] names)
        {
            var repository = TransactionMonitoringService.getTransactionMonitor().getAsyncCorrelationADDRepository();
            for (int i = 0; i < 150 && names.Any(n => repository.getRegisteredIdOrQueueForRegistration(n) == null); i++)
            {
                Thread.Sleep(200);
            }
        }

        private static void RunTask(string url)
        {
            var task = new Task(() => HttpGet(url));
            var done = new ManualResetEvent(false);
            Program.Call(new[] { "Task Schedule" }, TaskScheduler.Default, "System.Threading.Tasks.TaskScheduler", "QueueTask", new object[] { task }, () =>
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    Program.Call(new[] { "Task Execute" }, task, "System.Threading.Tasks.Task", "ExecuteWithThreadLocal", new object[] { null }, () =>
                    {
                        task.RunSynchronously();
                        return Program.Call(new[] { "Task End" }, task, "System.Threading.Tasks.Task", "FinishContinuations", new object[0], () => null);
                    });
                    done.Set();
                });
                return null;
            });
            done.WaitOne(TimeSpan.FromSeconds(20));
        }

        private static void RunWorkItem(string url)
        {
            var workItem = new WorkItem();
            var done = new ManualResetEvent(false);
            Program.Call(new[] { "Forking Thread Pool Instance Tracker" }, null, "System.Threading.ThreadPoolWorkQueue", "Enqueue", new object[] { workItem, false }, () =>
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    var dequeued = new object[] { null, null, false };
                    Program.Call(new[] { "Forking Thread Pool CLR4 Callback Object Tracker" }, null, "System.Threading.ThreadPoolWorkQueue", "Dequeue", dequeued, () => dequeued[1] = workItem);
                    Program.Call(new[] { "Forking Thread Pool Execution Tracker" }, workItem, typeof(WorkItem).FullName, "System.Threading.IThreadPoolWorkItem.ExecuteWorkItem", new object[0], () =>
                    {
                        HttpGet(url);
                        return null;
                    });
                    done.Set();
                });
                return null;
            });
            done.WaitOne(TimeSpan.FromSeconds(20));
        }

        private static void RunThread(string url)
        {
            var thread = new Thread(() => Program.Call(new[] { "Forking Thread Start Execution Tracker" }, null, "System.Threading.ThreadHelper", "ThreadStart_Context",
                new object[] { null }, () =>
                {
                    HttpGet(url);
                    return null;
                }));
            Program.Call(new[] { "Forking Thread Start Instance Tracker" }, thread, "System.Threading.Thread", "Start", new object[0], () =>
            {
                thread.Start();
                return null;
            });
            thread.Join(TimeSpan.FromSeconds(20));
        }

        private static async Task Awaiting(string url)
        {
            await new PoolAwaiter();
            HttpGet(url);
        }

        /// <summary>
        /// A queued work item (the profiler sees an IThreadPoolWorkItem).
        /// </summary>
        private sealed class WorkItem
        {
        }

        /// <summary>
        /// An awaiter that resumes the async method on a pool thread, as TaskAwaiter does: the
        /// continuation the builder hands it is MoveNextRunner.Run.
        /// </summary>
        private sealed class PoolAwaiter : ICriticalNotifyCompletion
        {
            public PoolAwaiter GetAwaiter() => this;

            public bool IsCompleted => false;

            public void GetResult()
            {
            }

            public void OnCompleted(Action continuation) => UnsafeOnCompleted(continuation);

            public void UnsafeOnCompleted(Action continuation)
            {
                Program.Call(new[] { "Awaiter Announcement" }, this, "System.Runtime.CompilerServices.TaskAwaiter", "UnsafeOnCompleted", new object[] { this, continuation }, () =>
                {
                    ThreadPool.QueueUserWorkItem(_ => Program.Call(new[] { "MoveNextRunner Execute" }, continuation.Target,
                        "System.Runtime.CompilerServices.AsyncMethodBuilderCore+MoveNextRunner", "Run", new object[0], () =>
                        {
                            continuation();
                            return null;
                        }));
                    return null;
                });
            }
        }

        /// <summary>
        /// HttpWebRequest.GetResponse under its exit interceptor.
        /// </summary>
        private static void HttpGet(string url)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            using (var response = (WebResponse)Program.Call(new[] { "HttpWebRequest GetResponse exit" }, request,
                "System.Net.HttpWebRequest", "GetResponse", new object[0], () => request.GetResponse()))
            {
                new StreamReader(response.GetResponseStream()).ReadToEnd();
            }
        }
    }
}
