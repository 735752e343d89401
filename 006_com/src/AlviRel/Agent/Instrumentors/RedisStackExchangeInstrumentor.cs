using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class RedisStackExchangeInstrumentor : AInstrumentor
    {
        public const string ExitInterceptorName = "Redis StackExchange Exit";
        public const string AsyncInterceptorName = "Redis StackExchange Exit Async Begin";
        public const string AsyncRedisBaseInterceptorName = "Redis StackExchange Async Base";

        public RedisStackExchangeInstrumentor()
        {
            /*
             * The Redis Exit instrumentation here can be confusing. The reason for this is that the
             * StackExchange library, which is the c# Redis driver as far as I can tell, exposes two options for async
             * or sync redis calls. If you want a sync call you do this:
             *   conn.Execute(args).AsyncWait();
             *
             * So you can call execute and then immediately wait on it (at least in e2e). BUT that doesn't allow you
             * to continue doing work while the Redis call is in flight.
             *
             * So, StackExchange.Redis also defines a Task-base asynchronous variant where if you want an async call
             * you do this:
             *   var t = conn.ExecuteAsync(args);
             *   <do other work>
             *   t.AsyncWait();
             *
             * The two callpaths are different and encapsulate (as far as we know) all of the code paths to Redis.
             * the first path eventually calls conn.ExecuteSyncImpl
             *
             * The second path calls a few methods (not exactly sure when) but eventually hits
             * RedisBase.<T1>ExecuteAsync
             *
             * This method unfortunately doesn't tell which ServerEndpoint is being: used.  Ideally we could
             * start the exit call and stick it in a Share and have the future tasks that depend on that call
             * pick up the exit call. This isn't so easy though since the internals of this class aren't exposed.
             *
             * Thus, instrumentation of both callpaths, but, to make this weirder, when we instrument async, we don't
             * know what server is being talked to. We could possibly figure this out by looking at the redis documentation,
             * but we'd have no way to know if things have changed.
             *
             * For now we just instrument it. Maybe in the future we can get better information to tell us information
             * about the call.
             *
             */
            Instrumentation = CreateDefaultInstrumentationInstance(false);
            // The async path is caught at RedisBase.ExecuteAsync under its own interceptor name,
            // apart from the ConnectionMultiplexer exits registered below.
            Instrumentation.AddClassAndMethodToInstrument("StackExchange.Redis.RedisBase", "System.Threading.Tasks.Task`1<T1> ExecuteAsync<T1>(StackExchange.Redis.Message,StackExchange.Redis.ResultProcessor`1<T1>,StackExchange.Redis.ServerEndPoint)", AsyncRedisBaseInterceptorName);
            var redisExitClass = new ClassMatch("StackExchange.Redis.ConnectionMultiplexer", ClassMatchType.IsClass);

            //sync execute with async wait    
            redisExitClass.MethodMatches.Add(
                new MethodMatch("T1 ExecuteSyncImpl<T1>(StackExchange.Redis.Message,StackExchange.Redis.ResultProcessor`1<T1>,StackExchange.Redis.ServerEndPoint)", MethodMatchType.Signature,
                    ExitInterceptorName));
            // Each ExecuteSyncImpl and ExecuteAsyncImpl is listed twice, with and without a
            // trailing T1 default-value parameter, so both overload shapes are matched.
            redisExitClass.MethodMatches.Add(
                new MethodMatch("T1 ExecuteSyncImpl<T1>(StackExchange.Redis.Message,StackExchange.Redis.ResultProcessor`1<T1>,StackExchange.Redis.ServerEndPoint,T1)", MethodMatchType.Signature,
                    ExitInterceptorName));

            //Async Redis Execute Methods
            redisExitClass.MethodMatches.Add(
            new MethodMatch("System.Threading.Tasks.Task`1<T1> ExecuteAsyncImpl<T1>(StackExchange.Redis.Message,StackExchange.Redis.ResultProcessor`1<T1>,System.Object,StackExchange.Redis.ServerEndPoint)",
                    MethodMatchType.Signature, AsyncInterceptorName));
            redisExitClass.MethodMatches.Add(
                new MethodMatch("System.Threading.Tasks.Task`1<T1> ExecuteAsyncImpl<T1>(StackExchange.Redis.Message,StackExchange.Redis.ResultProcessor`1<T1>,System.Object,StackExchange.Redis.ServerEndPoint,T1)",
                    MethodMatchType.Signature, AsyncInterceptorName));

            Instrumentation.ClassMatches.Add(redisExitClass);
        }
    }
}
