/*
 * Clearable thread-local holder for a per-request value of type T.
 */
namespace com.alvirel.ee.agent.util
{
	public interface IRequestThreadContext<T> : IClearableThreadLocal
	{
		T get();

		void set(T t);

		void clear();
	}
}
