/*
 * Builds a wrapper from an Accessor that yields the wrapper's owner object.
 */
namespace AlviRel.Common.Utilities.Reflection.Internal
{
    internal delegate TWrapper Constructor<in TOwner, out TWrapper>(Accessor<TOwner> ownerFunc);
}
