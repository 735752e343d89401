/*
 * Stores one value of type T in the logical call context under a key unique to each instance, so
 * the value flows with that context into code that inherits it.
 */
using System.Runtime.Remoting.Messaging;
using com.alvirel.ee.util.csspecific.atomic;

namespace com.alvirel.ee.agent.util
{
    public class AsyncLocalStorage<T>
    {
        private readonly string aslKey;
        private static readonly AgentAtomicLongImpl Counter = new AgentAtomicLongImpl();

        public AsyncLocalStorage()
        {
            // The shared counter adds a distinct suffix per instance, so two storages for the same
            // T never share a slot.
            aslKey = string.Intern("AlviRel_ASL_" + typeof(T).FullName + "_" + Counter.getAndIncrement());
        }

        public AsyncLocalStorage(T initialValue) : this()
        {
            set(initialValue);
        }

        public T get()
        {
            var result = CallContext.LogicalGetData(aslKey);
            // A slot that was never set, or was cleared by SetToNull, reads as default(T).
            if (result == null)
            {
                return default(T);
            }

            return (T)result;
        }

        public void set(T value)
        {
            CallContext.LogicalSetData(aslKey, value);
        }

        /// <summary>
        /// Writes into the given context instead of the current one.
        /// </summary>
        public void updateContextWithValue(LogicalCallContext context, T value)
        {
            context.SetData(aslKey, value);
        }

        public void SetToNull()
        {
            CallContext.LogicalSetData(aslKey, null);
        }
    }
}
