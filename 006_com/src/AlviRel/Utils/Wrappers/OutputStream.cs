/*
 * Abstract byte sink; ToStream exposes the underlying Stream that writers such as PrintStream
 * build on.
 */
using System.IO;

namespace AlviRel.Utils.Wrappers
{
    public abstract class OutputStream
    {
        public abstract void write(int b);
        public abstract Stream ToStream();
        public abstract void write(byte[] b);
        public abstract void write(byte[] b, int off, int len);
    }
}
