/*
 * Wraps an IAgentRunnable so it runs on its own dedicated Thread, created in the constructor and
 * started by Start; run skips a null runnable. Start can succeed only once, since a Thread cannot
 * be restarted.
 */
using System.Threading;
using com.alvirel.ee.util.csspecific.threads;

namespace AlviRel.Utils.Threading
{
    internal class JavaThread : IAgentRunnable
    {
        private readonly IAgentRunnable _runnable;
        private readonly Thread _thread;

        public JavaThread(IAgentRunnable runnable)
        {
            this._runnable = runnable;
            _thread = new Thread(run);
        }

        public void run()
        {
            if (_runnable != null)
                _runnable.run();
        }

        public void Start()
        {
            if (_thread != null)
            {
                _thread.Start();
            }
        }
    }
}
