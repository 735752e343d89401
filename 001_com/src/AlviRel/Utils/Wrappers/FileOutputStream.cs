/*
 * Writes bytes to a file through a FileStream opened in the constructor, either appending or
 * truncating. Open failures other than SecurityException surface as FileNotFoundException, and
 * write failures as IOException. Each wrapped exception keeps the original as its inner exception.
 */
using System;
using System.IO;
using System.Security;

namespace AlviRel.Utils.Wrappers
{
    internal class FileOutputStream : OutputStream
    {
        private FileStream fs;
        private readonly File file;
        private readonly bool append;

        public FileOutputStream(File f, bool append)
        {
            file = f;
            this.append = append;
            try
            {
                // Append creates a missing file and positions writes at its end; Create truncates an existing file.
                fs = new FileStream(file.ToString(), append ? FileMode.Append : FileMode.Create);
            }
            catch (SecurityException)
            {
                // Security errors pass through unchanged instead of being turned into
                // FileNotFoundException by the general catch below.
                throw;
            }
            catch (System.Exception e)
            {
                throw new FileNotFoundException(e.Message, e);
            }
        }

        public virtual bool Append => append;

        /// <summary>
        /// Returns the same FileStream the write methods use, so writes through either path share
        /// one position and buffer.
        /// </summary>
        public override Stream ToStream()
        {
            return fs;
        }

        public override void write(byte[] b)
        {
            try
            {
                // Writes the whole array at the current position; an IOException raised by the
                // stream is itself wrapped in a new IOException.
                fs.Write(b, 0, b.Length);
            }
            catch (System.Exception e)
            {
                throw new IOException(e.Message, e);
            }
        }
        public override void write(byte[] b, int off, int len)
        {
            try
            {
                // off and len index into b as for Stream.Write, so a range past the end of b fails
                // and is rethrown as IOException.
                fs.Write(b, off, len);
            }
            catch (System.Exception e)
            {
                throw new IOException(e.Message, e);
            }
        }
        public override void write(int b)
        {
            throw new System.NotImplementedException();
        }
    }
}
