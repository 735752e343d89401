/*
 * Extends OutputStream with object, boolean, int and long write operations. Every method here
 * throws NotImplementedException, including the OutputStream overrides and ToStream. Any working
 * use therefore depends on a subclass that overrides each method it calls.
 */
using System;
using System.IO;

namespace AlviRel.Utils.Wrappers
{
    public class ObjectOutputStream : OutputStream
    {
        public override void write(int b)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This base type offers no underlying stream, unlike FileOutputStream, which returns its
        /// FileStream.
        /// </summary>
        public override Stream ToStream()
        {
            throw new NotImplementedException();
        }

        public override void write(byte[] b)
        {
            throw new NotImplementedException();
        }

        public override void write(byte[] b, int off, int len)
        {
            throw new NotImplementedException();
        }

        public virtual void defaultWriteObject()
        {
            throw new System.NotImplementedException();
        }

        public virtual void writeBoolean(bool b)
        {
            throw new System.NotImplementedException();
        }

        public virtual void writeObject(object obj)
        {
            throw new System.NotImplementedException();
        }

        public virtual void writeInt(int num)
        {
            throw new System.NotImplementedException();
        }

        public virtual void writeLong(long num)
        {
            throw new System.NotImplementedException();
        }
    }
}
