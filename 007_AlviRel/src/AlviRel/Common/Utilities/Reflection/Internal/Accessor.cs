/*
 * A parameterless delegate that returns the owner value each time it is called.
 */
namespace AlviRel.Common.Utilities.Reflection.Internal
{
    internal delegate TOwner Accessor<out TOwner>();
}
