/*
 * Empty marker interface; IMatchPointRule implements it alongside a Serializable wrapper.
 */
namespace com.alvirel.ee.controller.api.dto
{
    public interface RalbevelSerializable { }
}
