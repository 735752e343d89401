/*
 * Holds the name of a file to watch, given once to the constructor; setName, start, stop and
 * setDelay have empty virtual bodies, so getFilename keeps returning the constructor value unless
 * an override changes it.
 */
namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{
    public class FileWatchdog
    {
        protected internal string filename;
        public FileWatchdog(string filename)
        {
            this.filename = filename;
        }

        /// <summary>
        /// Return the name of the file being watched.
        /// </summary>
        protected string getFilename()
        {
            return filename;
        }

        public virtual void setName(string name)
        {
        }

        internal virtual void start()
        {
        }

        internal virtual void stop()
        {
        }

        internal virtual void setDelay(int p)
        {
        }
    }
}
