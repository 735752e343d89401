namespace AlviRel.Utils.Wrappers
{
    /// <summary>
    /// Obfuscated name of WeakReference: qx get.
    /// </summary>
    public class bt<T> : WeakReference<T>
    {
        public bt(T referent) : base(referent)
        {
        }

        public T qx()
        {
            return get();
        }
    }
}
