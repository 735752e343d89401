/*
 * Declares an empty marker interface that carries no members.
 */
namespace com.alvirel.ee.controller.api
{
    public interface RalbevelSerializable { }
}
