/*
 * Runs a wrapped IAgentRunnable on its own thread, created but not started at construction. Start
 * launches that thread, which calls run, which forwards to the wrapped runnable; run can also be
 * called directly on the caller's thread.
 */
using System.Threading;

using com.alvirel.ee.util.csspecific.threads;

namespace AlviRel.Utils.Threading
{
    /// <summary>
    /// This class provides similar Java thread capabilities based on .net specific scheduler
    /// </summary>
    internal class JavaThread : IAgentRunnable
    {
        private readonly IAgentRunnable _runnable;


        private readonly Thread _thread;

        public JavaThread( IAgentRunnable runnable)
        {
            _runnable = runnable;
            // Thread.Start may only succeed once per instance, so a second call to Start throws.
            _thread = new Thread(run);

        }

        public void run()
        {
         
                // With a null runnable, the thread ends at once and does nothing.
                if (_runnable != null)
                {
                    _runnable.run();
                }
           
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
