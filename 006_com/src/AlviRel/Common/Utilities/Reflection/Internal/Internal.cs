/*
 * Two delegates: Accessor returns an owner, and Constructor makes a wrapper from such an Accessor.
 */
namespace AlviRel.Common.Utilities.Reflection.Internal
{
    using AlviRel.Common.Utilities.Reflection; 
 

    internal delegate TOwner Accessor<out TOwner>();

    internal delegate TWrapper Constructor<in TOwner, out TWrapper>(Accessor<TOwner> ownerFunc);

  
}
