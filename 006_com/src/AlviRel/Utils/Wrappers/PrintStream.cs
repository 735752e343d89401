/*
 * Writes text and bytes through a StreamWriter on the wrapped OutputStream's Stream, and print,
 * println and write never throw on I/O failure. Instead, any exception sets trouble, which
 * checkError reports and clearError resets. A ThreadInterruptedException is not recorded but is
 * raised again as an interrupt on the current thread.
 */
using System;
using System.IO;
using System.Threading;

namespace AlviRel.Utils.Wrappers
{
    internal class PrintStream : OutputStream
    {
        private readonly OutputStream baseOutputStream;
        private readonly StreamWriter w;
        private bool trouble;

        public PrintStream(OutputStream outputStream)
        {
            w = new StreamWriter(outputStream.ToStream());
            baseOutputStream = outputStream;
        }

        /// <summary>
        /// autoFlush makes each write flush through to the stream.
        /// </summary>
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

        /// <summary>
        /// Flushes first so buffered write errors surface now. When this stream wraps another
        /// PrintStream, the result comes from that inner stream's checkError.
        /// </summary>
        public virtual bool checkError()
        {
            try
            {
                w.Flush();
            }
            catch (Exception)
            {
                trouble = true;
            }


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
                // Calling Interrupt again makes the thread's next blocking wait throw, so the
                // interruption is not lost here.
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
                // Pending text is flushed first so the single byte follows it in order.
                w.Flush();
                // Only the low 8 bits are written, so 0x1FF becomes 0xFF.
                w.BaseStream.WriteByte((byte) b);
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

        /// <summary>
        /// Returns the same Stream this writer writes to, so another wrapper can stack on it.
        /// </summary>
        public override Stream ToStream()
        {
            return w.BaseStream;
        }

        public override void write(byte[] b)
        {
            try
            {
                // Pending text is flushed first so the raw bytes follow it in order.
                w.Flush();
                w.BaseStream.Write(b, 0, b.Length);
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

        /// <summary>
        /// Writing a slice always throws NotSupportedException.
        /// </summary>
        public override void write(byte[] b, int off, int len)
        {
            throw new NotSupportedException();
        }
    }
}
