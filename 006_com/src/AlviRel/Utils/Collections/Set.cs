/*
 * Declares a generic set type that adds nothing to Collection.
 */
namespace AlviRel.Utils.Collections
{
    public interface Set<T> : Collection<T>
    {
    }
}
