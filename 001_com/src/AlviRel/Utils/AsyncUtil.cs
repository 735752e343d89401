/*
 * Blocks synchronous callers until an async delegate finishes, returning its result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AlviRel.Utils
{
    internal class AsyncUtil
    {
        /// <summary>
        /// The default scheduler runs delegates on the thread pool, outside the caller's
        /// synchronization context.
        /// </summary>
        private static readonly TaskFactory _taskFactory = new
                TaskFactory(CancellationToken.None,
                            TaskCreationOptions.None,
                            TaskContinuationOptions.None,
                            TaskScheduler.Default);

        /// <summary>
        /// Unwrap makes the wait cover the inner task, not just its start.
        /// </summary>
        public static void RunSync(Func<Task> task)
            => _taskFactory
                .StartNew<Task>(task)
                .Unwrap()
                .GetAwaiter()
                .GetResult();

        public static T RunSync<T>(Func<Task<T>> task)
            => _taskFactory
                .StartNew<Task<T>>(task)
                .Unwrap<T>()
                .GetAwaiter()
                .GetResult();
    }
}
