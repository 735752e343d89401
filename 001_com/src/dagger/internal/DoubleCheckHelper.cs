/*
 * Offers a non-generic entry point that wraps a provider via DoubleCheck<T>.lazy.
 */
using System;
using AlviRel.Common;

namespace dagger.@internal
{
	internal class DoubleCheckHelper
	{
		public static Lazy<T> lazy<T>(AlviRel.Common.IServiceProvider<T> provider)
		{
			return DoubleCheck<T>.lazy(provider);
		}
	}
}
