using System;
using System.Threading;

namespace com.alvirel.ee.agent.util
{
	/// <summary>
	/// Thread-local value whose values for all threads can be dropped at once. Each thread starts
	/// from initialValue, which subclasses may override.
	/// </summary>
	public class ClearableThreadLocal<T> : IRequestThreadContext<T>, IDisposable
	{
		private bool _isDisposed;
		private ThreadLocal<T> _value;

		private ThreadLocal<T> GetThreadLocal()
		{
			if (_isDisposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}
			// Created on first use, and again after remove dropped the previous holder.
			return LazyInitializer.EnsureInitialized(ref _value, () => new ThreadLocal<T>());
		}

		public void set(T value)
		{
			GetThreadLocal().Value = value;
		}

		public T get()
		{
			var threadLocal = GetThreadLocal();
			if (!threadLocal.IsValueCreated)
			{
				threadLocal.Value = initialValue();
			}
			return threadLocal.Value;
		}

		/// <summary>
		/// Resets the calling thread's value only.
		/// </summary>
		public void clear()
		{
			GetThreadLocal().Value = initialValue();
		}

		/// <summary>
		/// Drops the values of all threads. The old holder is not disposed, as another thread may
		/// still be in get or set on it.
		/// </summary>
		public void remove()
		{
			Interlocked.Exchange(ref _value, null);
		}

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
