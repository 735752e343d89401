/*
 * Creates TRet instances by calling a two-parameter constructor of a runtime-resolved type through
 * a delegate that InitOnce stores in _delegate.
 */
using static AlviRel.Common.Utilities.Injection.TwoParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Common.Utilities.Delegates
{
    public sealed class TwoParameterConstructor<TRet, TParameter0, TParameter1> : DelegateBase
    {
        private readonly RuntimeType _runtimeType;
        private SafeTwoParameterInstanceConstructorDelegate<TRet, TParameter0, TParameter1>? _delegate;

        public TwoParameterConstructor(RuntimeType runtimeType, params RuntimeType[]? paramTypes)
            : base(2, paramTypes)
        {
            _runtimeType = runtimeType;
        }

        public TRet Invoke(TParameter0 param0, TParameter1 param1)
        {
            // Both lookups run on every call, even after _delegate is set, since they are
            // arguments evaluated before InitOnce.
            InitOnce(ref _delegate, _runtimeType.GetOrResolveType(), GetOrResolveParameterTypes(new object?[] { param0, param1 }));
            return _delegate!.Call(param0, param1);
        }
    }
}
