/*
 * Marker interface with no members; implementing it adds no behavior.
 */
namespace com.alvirel.ee.util.collections
{
    public interface RalbevelSerializable { }
}
