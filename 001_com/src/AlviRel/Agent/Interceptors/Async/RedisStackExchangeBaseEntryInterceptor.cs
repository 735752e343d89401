/*
 * Tracks how deeply an intercepted method is nested on each thread, so other interceptors can
 * check InRedisBaseExecuteAsyncOnThisThread before acting. MethodBegin increments the count and
 * MethodEnd decrements it, so every begin needs a matching end on the same thread or the count
 * stays raised.
 */
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.Async
{
  internal class RedisStackExchangeBaseEntryInterceptor : IInterceptor
  {
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.RedisStackExchangeBaseEntryInterceptor");
    public const string Name = "Redis StackExchange Async Base";
    [System.ThreadStatic]
    private static int _RedisBaseExecuteAsyncCalls;

    public static bool InRedisBaseExecuteAsyncOnThisThread => _RedisBaseExecuteAsyncCalls > 0;

    public string getName() => Name;

    public object MethodBegin(MethodExecutionEnv env)
    {
      ++_RedisBaseExecuteAsyncCalls;
      Log.Trace($"Entering. Execution call count on this thread: {(object) _RedisBaseExecuteAsyncCalls}");
      return null;
    }

    public void MethodEnd(object state, MethodExecutionEnv env)
    {
      --_RedisBaseExecuteAsyncCalls;
      Log.Trace($"Exiting. Execution call count on this thread: {(object) _RedisBaseExecuteAsyncCalls}");
    }
  }
}
