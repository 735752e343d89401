/*
 * Creates TRet instances through a parameterless constructor of a runtime-resolved type, with the
 * delegate held in _delegate by InitOnce.
 */
using static AlviRel.Common.Utilities.Injection.ZeroParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Common.Utilities.Delegates
{
    public sealed class ZeroParameterConstructor<TRet> : DelegateBase
    {
        private readonly RuntimeType _runtimeType;
        private SafeZeroParameterInstanceConstructorDelegate<TRet>? _delegate;

        public ZeroParameterConstructor(RuntimeType runtimeType) : base(0, RuntimeType.EmptyTypes)
        {
            _runtimeType = runtimeType;
        }

        public TRet Invoke()
        {
            // The type is looked up on every call, since it is an argument evaluated before
            // InitOnce.
            InitOnce(ref _delegate, _runtimeType.GetOrResolveType(), System.Type.EmptyTypes);
            return _delegate!.Call();
        }
    }
}
