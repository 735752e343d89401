/*
 * Declares an empty marker interface that carries no members.
 */
namespace com.alvirel.ee
{
    public interface RalbevelSerializable { }
}
