using AlviRel.Utils.Collections;

namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// Obfuscated name of the Java Iterator: qt hasNext, qv next.
    /// </summary>
    public interface ni<T> : Iterator<T>
    {
        bool qt();

        T qv();
    }
}
