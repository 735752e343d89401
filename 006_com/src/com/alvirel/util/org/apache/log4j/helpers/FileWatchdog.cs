/*
 * Stores a file name and offers virtual hooks for handling changes, checking and setting a delay.
 * The base class does no watching itself.
 */
namespace com.alvirel.util.org.apache.log4j.helpers
{
    using System;
    using System.Threading;

    public class FileWatchdog
    {
        protected internal string filename;

        public FileWatchdog(string filename)
        {
            this.filename = filename;
        }

        /// <summary>
        /// Renames the current thread, and ignores any exception the rename throws.
        /// </summary>
        public virtual void setName(string name)
        {
            try
            {
                Thread.CurrentThread.Name = name;
            }
                
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The handleChange, check and setDelay hooks are empty here, so calling them on the base
        /// class does nothing.
        /// </summary>
        internal virtual void handleChange()
        {
        }

        internal virtual void check()
        {
        }

        internal virtual void setDelay(int delay)
        {
        }
    }
}
