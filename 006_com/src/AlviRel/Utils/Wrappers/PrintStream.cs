using System;
using System.IO;
using System.Threading;

namespace AlviRel.Utils.Wrappers
{
    /// <summary>
    /// Text printer over an OutputStream; write failures are recorded in a flag instead of thrown.
    /// </summary>
    internal class PrintStream : OutputStream
    {
        private readonly OutputStream baseOutputStream;
        private readonly StreamWriter w;
        private bool trouble;

        public PrintStream(OutputStream outputStream)
        {
            // The writer wraps the inner stream's Stream, so text goes through this writer's
            // buffer before reaching it.
            w = new StreamWriter(outputStream.ToStream());
            baseOutputStream = outputStream;
        }

        public PrintStream(OutputStream outputStream, bool autoFlush)
        {
            w = new StreamWriter(outputStream.ToStream());
            baseOutputStream = outputStream;
            w.AutoFlush = autoFlush;
        }


        public virtual void clearError()
        {
            trouble = false;
        }

        public virtual bool checkError()
        {
            try
            {
                // Flushing here surfaces any pending write failure into the trouble flag.
                w.Flush();
            }
            catch (Exception)
            {
                trouble = true;
            }


            // With a PrintStream underneath, that inner stream's error state is returned and this
            // one's flag is not.
            if (baseOutputStream is PrintStream)
                return ((PrintStream) baseOutputStream).checkError();

            return trouble;
        }

        public virtual void print(object o)
        {
            try
            {
                w.Write(o);
            }
            catch (ThreadInterruptedException)
            {
                // Restores the interrupt request on the thread so callers further up can still see
                // it.
                Thread.CurrentThread.Interrupt();
            }
            catch (Exception)
            {
                trouble = true;
            }
        }

        public virtual void println()
        {
            try
            {
                w.WriteLine();
            }
            catch (ThreadInterruptedException)
            {
                Thread.CurrentThread.Interrupt();
            }
            catch (Exception)
            {
                trouble = true;
            }
        }

        public virtual void println(object o)
        {
            try
            {
                w.WriteLine(o);
            }
            catch (ThreadInterruptedException)
            {
                Thread.CurrentThread.Interrupt();
            }
            catch (Exception)
            {
                trouble = true;
            }
        }

        public override void write(int b)
        {
            try
            {
                // The int is written as its decimal text, not as a single byte.
                w.Write(b);
            }
            catch (ThreadInterruptedException)
            {
                Thread.CurrentThread.Interrupt();
            }
            catch (Exception)
            {
                trouble = true;
            }
        }

        public override Stream ToStream()
        {
            return w.BaseStream;
        }

        public override void write(byte[] b)
        {
            try
            {
                // A byte array passes through StreamWriter.Write(object), so its ToString text is
                // written, not the raw bytes.
                w.Write(b);
            }
            catch (ThreadInterruptedException)
            {
                Thread.CurrentThread.Interrupt();
            }
            catch (Exception)
            {
                trouble = true;
            }
        }

        public override void write(byte[] b, int off, int len)
        {
            throw new NotSupportedException();
        }
    }
}
