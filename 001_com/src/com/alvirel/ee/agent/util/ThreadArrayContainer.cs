using System;
using System.Threading;
using AlviRel.Log;

namespace com.alvirel.ee.agent.util
{
	/// <summary>
	/// Stores a reference of an object per thread in a clearable thread local.
	/// The thread argument of the accessors is not used; the current thread's value is read and written.
	/// All stored values can be cleared at once.
	/// </summary>
	/// <typeparam name="T">the type of object contained. Must be a reference type.</typeparam>

	public class ThreadArrayContainer<T> where T : class
	{

		/// <summary>
		/// Not used by the shown members.
		/// </summary>
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.ThreadArrayContainer");

		private readonly ClearableThreadLocal<T> _container;

		/// <summary>
		/// Returns an instance of an ThreadArrayContainer for a given T type.
		/// </summary>
		/// <param name="type">the Type to use for the array. </param>
		/// <param name="length">to construct this array</param>
		public ThreadArrayContainer(System.Type type, int length)
		{
			_container = new ClearableThreadLocal<T>();
		}

		public T get(Thread thread)
		{
			return this._container.get();
		}

		/// <summary>
		/// Returns the previous value for the current thread, default null if none was set.
		/// </summary>
		public T set(Thread thread, T value)
		{
			var old = _container.get();
			_container.set(value);
			return old;
		}

		/// <summary>
		/// Drops the stored values of every thread, not only the current one.
		/// </summary>
		public void clear()
		{
			_container.remove();
		}
	}

}
