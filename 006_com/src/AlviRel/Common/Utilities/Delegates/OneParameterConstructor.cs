/*
 * Builds TRet values through a one-parameter constructor of a type resolved at run time.
 */
using static AlviRel.Common.Utilities.Injection.OneParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Common.Utilities.Delegates
{
	public sealed class
		OneParameterConstructor<TRet, TParameter0> : DelegateBase
	{
		private readonly RuntimeType _runtimeType;

		private SafeOneParameterInstanceConstructorDelegate<TRet, TParameter0> _delegate;

		public OneParameterConstructor(RuntimeType runtimeType, params RuntimeType[] paramTypes) : base(1, paramTypes)
		{
			_runtimeType = runtimeType;
		}

		public TRet Invoke(TParameter0 param0)
		{
			// InitOnce fills _delegate through the ref, using the runtime type and parameter types
			// resolved here on every call, and Call then runs the constructor with param0.
			InitOnce(ref _delegate, _runtimeType.GetOrResolveType(), GetOrResolveParameterTypes(param0));
			return _delegate.Call(param0);
		}
	}
}
