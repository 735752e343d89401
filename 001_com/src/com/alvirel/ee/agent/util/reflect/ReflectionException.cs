using System;

namespace com.alvirel.ee.agent.util.reflect
{
    /// <summary>
    /// Unchecked exception class to wrap exceptions that occur during methods that use reflection.
    /// 
    /// This exception is used to avoid the problem with {@code InvocationTargetException}
    /// causing a massive stack trace bloat.
    /// 
    /// </summary>
    public class ReflectionException : System.Exception
    {
        /// <summary>
        /// Defaults to false, so every constructor except the (string, bool) one yields a real
        /// failure.
        /// </summary>
        private bool cached;
        public ReflectionException()
        {
        }

        public ReflectionException(string s) : base(s)
        {

        }

        public ReflectionException(string s, Exception throwable) : base(s, throwable)
        {

        }

        /// <summary>
        /// Keeps only the message of the wrapped exception, not the exception itself, so its stack
        /// trace is not chained into this one.
        /// </summary>
        public ReflectionException(Exception throwable) : base(throwable.Message)
        {

        }

        /// <summary>
        /// Constructor that sets whether this exception is cached.
        /// </summary>
        public ReflectionException(string s, bool cached) : base(s)
        {
            this.cached = cached;
        }

        /// <returns> true if this exception is cached.  </returns>
        public virtual bool isCached()
        {
            return cached;
        }

        /// <summary>
        /// Always the inverse of isCached; a cached instance is a shared one, not a fresh failure.
        /// </summary>
        public virtual bool isReal()
        {
            return !cached;
        }
    }
}
