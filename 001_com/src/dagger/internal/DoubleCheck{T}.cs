/*
 * Memoizes a provider. The first Get calls the wrapped provider under a lock, stores the result
 * and drops the provider, and later Gets return the stored instance without locking. Wrapping an
 * existing DoubleCheck, or an existing Lazy, returns it unchanged.
 */
using AlviRel.Common;

namespace dagger.@internal
{
	/// <summary>
	/// Wraps a provider so that its Get runs once; every later Get, and every get through Lazy,
	/// returns that first instance.
	/// </summary>
	internal sealed class DoubleCheck<T> : DoubleCheck, Factory<T>, Lazy<T>
	{
		private volatile AlviRel.Common.IServiceProvider<T> _provider;
		private volatile object _instance = UNINITIALIZED;

		private DoubleCheck(AlviRel.Common.IServiceProvider<T> provider)
		{
			_provider = provider;
		}

		public T Get()
		{
			object result = _instance;
			// The fast path reads the volatile field without a lock; the check repeats inside the
			// lock so two racing threads call the provider only once.
			if (result == UNINITIALIZED)
			{
				lock (this)
				{
					result = _instance;
					if (result == UNINITIALIZED)
					{
						result = _provider.Get();
						_instance = result;
						// Released after the one call it will ever get.
						_provider = null;
					}
				}
			}
			return (T) result;
		}

		public T get()
		{
			return Get();
		}

		public static AlviRel.Common.IServiceProvider<T> provider(AlviRel.Common.IServiceProvider<T> @delegate)
		{
			Preconditions.checkNotNull(@delegate);
			if (@delegate is DoubleCheck<T>)
			{
				return @delegate;
			}
			return new DoubleCheck<T>(@delegate);
		}

		public static Lazy<T> lazy(AlviRel.Common.IServiceProvider<T> provider)
		{
			if (provider is Lazy<T> lazy)
			{
				return lazy;
			}
			return new DoubleCheck<T>(Preconditions.checkNotNull(provider));
		}
	}
}
