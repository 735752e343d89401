/*
 * Creates the output streams the utilities use: file streams with an append flag, a stream that
 * discards everything, and print streams over any of these with optional auto-flush.
 */
using File = AlviRel.Utils.Wrappers.File;
using FileOutputStream = AlviRel.Utils.Wrappers.FileOutputStream;
using OutputStream = AlviRel.Utils.Wrappers.OutputStream;
using PrintStream = AlviRel.Utils.Wrappers.PrintStream;

namespace com.alvirel.ee.util.io {
    internal class IOStreamFactory {
        public static OutputStream createFileOutputStream(File file, bool append){
            return new FileOutputStream(file, append);
        }

        public static OutputStream createNullOutputStream() {
            return new NullOutputStream();
        }

        public static PrintStream createPrintStream(OutputStream stream) {
            return new PrintStream(stream);
        }

        public static PrintStream createPrintStream(OutputStream stream, bool autoFlush) {
            return new PrintStream(stream, autoFlush);
        }
    }

    /// <summary>
    /// Accepts every write, flush and close call and does nothing, so output sent here is
    /// discarded.
    /// </summary>
    internal class NullOutputStream : OutputStream {
        public virtual void write(sbyte[] bytes) {
            // This does nothing.
        }

        public virtual void write(sbyte[] bytes, int i, int i1) {
            // This does nothing.
        }

        public virtual void flush() {
            // This does nothing.
        }

        public virtual void close() {
            // This does nothing.
        }

        public override void write(int i) {
            // This does nothing.
        }

        /// <summary>
        /// Unlike the other members, this returns null, so a caller that needs a System.IO.Stream
        /// must handle null.
        /// </summary>
        public override System.IO.Stream ToStream() {
            return null;
        }

        public override void write(byte[] b) {
            // This does nothing.
        }

        public override void write(byte[] b, int off, int len) {
            // This does nothing.
        }
    }
}
