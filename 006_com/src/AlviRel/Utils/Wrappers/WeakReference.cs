/*
 * Typed wrapper over System.WeakReference; get casts the current Target to T, and Target is null
 * once the object has been collected.
 */
using System;

namespace AlviRel.Utils.Wrappers
{
    public class WeakReference<T>
    {
        private readonly WeakReference _referent;

        public WeakReference(T referent)
        {
            _referent = new WeakReference(referent);
        }

        public T get()
        {
            return (T) _referent.Target;
        }
    }
}
