using System;
using System.Threading;

namespace com.alvirel.ee.agent.util
{
	/// <summary>
	/// Helper class for Thread Local. The stored value for every thread can be cleared at once.
	/// </summary>
	/// <typeparam name="T">type of the stored value</typeparam>
	public class ClearableThreadLocal<T> : IClearableThreadLocal, IDisposable
	{
		private bool _isDisposed;
		private ThreadLocal<T> _value;

		private ThreadLocal<T> GetThreadLocal()
		{
			// After Dispose every access throws, including get and set.
			if (_isDisposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}

			// Creates the ThreadLocal on first use, and again after remove discarded it.
			return LazyInitializer.EnsureInitialized(ref _value, () => new ThreadLocal<T>());
		}

		public void set(T value)
		{
			GetThreadLocal().Value = value;
		}

		public T get()
		{
            var threadLocal = GetThreadLocal();

			// Seeds each thread's value once from initialValue, which subclasses may override; set
			// values are not replaced.
			if (!threadLocal.IsValueCreated)
			{
				threadLocal.Value = initialValue();
			}

			return threadLocal.Value;
		}

		public void remove()
		{
			// Swaps out the holder atomically, so values of all threads are dropped. The old
			// holder is not disposed, as another thread may still be in get or set on it.
			Interlocked.Exchange(ref _value, null);
		}

		/// <summary>
		/// Use only if ClearableThreadLocal objects may no longer be used
		/// </summary>
		public void unsafeClear()
		{
			remove();
		}

		protected internal virtual T initialValue()
		{
			return default(T);
		}

		public void Dispose()
		{
			_isDisposed = true;
			Interlocked.Exchange(ref _value, null)?.Dispose();
		}
	}

}
