/*
 * Writes bytes to a file through a FileStream opened in the constructor, either appending or
 * truncating, and exposes that same stream through ToStream. Open errors other than
 * SecurityException surface as FileNotFoundException and write errors as IOException, each keeping
 * the original as its inner exception.
 */
using System;
using System.IO;
using System.Security;

namespace AlviRel.Utils.Wrappers
{
    class FileOutputStream : OutputStream
    {
        private readonly File file;
        private readonly bool append;

        /// <summary>
        /// Opened once in the constructor; nothing in this class flushes or closes it.
        /// </summary>
        private FileStream fs;

        public FileOutputStream(File f, bool append)
        {
            this.file = f;
            this.append = append;

            try
            {

                // Append creates a missing file and positions writes at its end; Create truncates
                // an existing file.
                fs = new FileStream(file.ToString(), append ? FileMode.Append : FileMode.Create);
            }
            catch (SecurityException)
            {
                throw;
            }

            catch (Exception se)
            {
                throw new FileNotFoundException(se.Message, se);
            }

        }

        public virtual bool Append => append;

        public override Stream ToStream()
        {
            return fs;
        }

        public override void write(byte[] b)
        {
            try
            {
                fs.Write(b, 0, b.Length);
            }
            catch (Exception e)
            {
                throw new IOException(e.Message, e);
            }
        }

        /// <summary>
        /// off and len go unchecked to FileStream.Write, whose argument errors are rewrapped as
        /// IOException.
        /// </summary>
        public override void write(byte[] b, int off, int len)
        {
            try
            {
                fs.Write(b, off, len);
            }
            catch (Exception e)
            {
                throw new IOException(e.Message, e);
            }
        }

        public override void write(int b)
        {
            throw new NotImplementedException();
        }
    }
}
