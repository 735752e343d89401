/*
 * Every member throws NotImplementedException, both the OutputStream overrides and the
 * object-writing methods, so an instance is usable only through a subclass that overrides what it
 * needs.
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
        /// This throws as well, so code that reaches the underlying stream through OutputStream
        /// cannot use this class as it stands.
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
            throw new NotImplementedException();
        }


        public virtual void writeBoolean(Boolean b)
        {
            throw new NotImplementedException();
        }


        public virtual void writeObject(Object obj)
        {
            throw new NotImplementedException();
        }
        public virtual void writeInt(Int32 num)
        {
            throw new NotImplementedException();
        }
        public virtual void writeLong(Int64 num)
        {
            throw new NotImplementedException();
        }
    }
}
