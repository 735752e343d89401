/*
 * Calls a one-parameter constructor of a type resolved at run time, creating its delegate through
 * OneParameterMethods.InitOnce, which fills _delegate before it is called.
 */
using static AlviRel.Common.Utilities.Injection.OneParameterMethods;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Common.Utilities.TypeUtils;
using System.Reflection.Emit;

namespace AlviRel.Common.Utilities.Delegates
{
    internal sealed class OneParameterConstructor<TRet, TParameter0> : DelegateBase
    {
        private readonly RuntimeType _runtimeType;
        private SafeOneParameterInstanceConstructorDelegate<TRet, TParameter0> _delegate;
        public OneParameterConstructor(RuntimeType runtimeType, RuntimeType[] paramTypes) : base(1, paramTypes)
        {
            _runtimeType = runtimeType;
        }

        public TRet Invoke(TParameter0 param0)
        {
            // Both the runtime type and the parameter types are evaluated as arguments on every
            // call, before InitOnce runs, even when _delegate is already set.
            OneParameterMethods.InitOnce(ref _delegate, _runtimeType.GetOrResolveType(), GetOrResolveParameterTypes(param0));
            return _delegate.Call(param0);
        }
    }
}
