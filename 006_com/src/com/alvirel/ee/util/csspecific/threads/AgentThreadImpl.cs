/*
 * Wraps a runnable in a new System.Threading.Thread that does not start until start is called.
 * join waits for that thread to finish. setDaemon sets IsBackground. The logger argument is not
 * stored.
 */
using com.alvirel.ee.util.spi;



namespace com.alvirel.ee.util.csspecific.threads {

    internal class AgentThreadImpl : IAgentThread, IAgentRunnable {
        private readonly System.Threading.Thread _runnable;

        #region "constructors"

        public AgentThreadImpl(IAgentRunnable inRunnable, AlviRel.Log.ILogger logger) {
            _runnable = new System.Threading.Thread(inRunnable.run);
        }

        /// <summary>
        /// Empty, so calling run directly does nothing; the wrapped work runs only on the thread.
        /// </summary>
        public void run() {
        }

        #endregion


        #region "Methods"


        public void start() {
            _runnable.Start();
        }

        public void join() {
            _runnable.Join();
        }
        
        /// <summary>
        /// A background thread does not keep the process alive when it exits.
        /// </summary>
        public void setDaemon(bool on) {
            _runnable.IsBackground = on;
        }

        #endregion

    }
}
