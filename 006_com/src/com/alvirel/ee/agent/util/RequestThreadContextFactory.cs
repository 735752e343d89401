using com.alvirel.ee.agent.util;

namespace com.alvirel.ee.agent.util {

    /// <summary>
    /// Generates context holders passed to the background thread for propagation inside appagent service thread tasks.
    /// </summary>
    public class RequestThreadContextFactory<T> {

        /// <returns> optimized context holder to be passed to the background thread for propagation inside appagent service thread tasks. </returns>
        public virtual IRequestThreadContext<T> getRequestThreadContext() {
            // A new holder is created on each call. Callers do not share one.
            return new ClearableThreadLocal<T>();
        }

    }
}
