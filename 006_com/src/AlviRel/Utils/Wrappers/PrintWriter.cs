/*
 * Writes lines to a file created at the path given by inputFile.ToString(), replacing any existing
 * file. Failures are kept in trouble rather than thrown; checkError reports them and clearError
 * resets them. flush does nothing after close.
 */
using System;
using System.IO;
using System.Threading;

namespace AlviRel.Utils.Wrappers
{
    public class PrintWriter
    {
        private readonly StreamWriter traceFile;
        private bool closed;
        private bool trouble;

        public PrintWriter(File inputFile)
        {
            traceFile = new StreamWriter(new FileStream(inputFile.ToString(), FileMode.Create));
        }

        public virtual void clearError()
        {
            trouble = false;
        }

        /// <summary>
        /// Flushes so pending write failures are recorded before trouble is returned.
        /// </summary>
        public virtual bool checkError()
        {
            try
            {
                traceFile.Flush();
            }
            catch (Exception)
            {
                trouble = true;
            }

            return trouble;
        }

        public virtual void println(string p)
        {
            try
            {
                traceFile.WriteLine(p);
            }
            catch (ThreadInterruptedException)
            {
                // Calling Interrupt again makes the thread's next blocking wait throw, so the
                // interruption is not lost here.
                Thread.CurrentThread.Interrupt();
            }
            catch (Exception)
            {
                trouble = true;
            }
        }

        public virtual void flush()
        {
            if (!closed)
                try
                {
                    traceFile.Flush();
                }
                catch (Exception)
                {
                    trouble = true;
                }
        }

        public virtual void close()
        {
            try
            {
                traceFile.Close();
            }
            catch (Exception)
            {
                trouble = true;
            }

            // Set even when Close throws, so later flush calls are skipped either way.
            closed = true;
        }

        internal void write(string p)
        {
        }
    }
}
