/*
 * Every read method here throws NotImplementedException. All are virtual, so a subclass must
 * override each one it expects callers to use, defaultReadObject included.
 */
using System;

namespace AlviRel.Utils.Wrappers
{
    class ObjectInputStream
    {

        public virtual void defaultReadObject()
        {
            throw new NotImplementedException();
        }


        public virtual bool readBoolean()
        {
            throw new NotImplementedException();
        }


        public virtual Object readObject()
        {
            throw new NotImplementedException();
        }

        public virtual int readInt()
        {
            throw new NotImplementedException();
        }
        public virtual long readLong()
        {
            throw new NotImplementedException();
        }

    }
}
