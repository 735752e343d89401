/*
 * Accessor returns an owner object, and Constructor builds a wrapper from such an accessor rather
 * than from the owner itself, so the wrapper fetches the owner by calling the accessor.
 */
using System.Reflection.Emit;
using AlviRel.Common;
using AlviRel.Common.Utilities.TypeUtils;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace AlviRel.Common.Utilities.Reflection.Internal
{
    internal delegate TOwner Accessor<out TOwner>();
    internal delegate TWrapper Constructor<in TOwner, out TWrapper>(Accessor<TOwner> ownerFunc);
}
