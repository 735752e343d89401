using System;

namespace AlviRel.Common.Detection
{
    /// <summary>
    /// This class collects the various IMethodContextExtractors in one
    /// place and hides their implementation complexity from clients.
    /// 
    /// Since all implementations of IMethodContextExtractor are stateless,
    /// it is safe to use singleton instances.
    /// </summary>
    static class MethodContextExtractorFactory
    {
        private class ThisExtractorInternal : IMethodContextExtractor<object>
        {
            public object Get(IMethodContext methodContext)
            {
                return methodContext.This;
            }
        }

        /// <summary>
        /// Get an extractor that will return the "this" object from the
        /// MethodContext.
        /// </summary>
        /// <returns>the IMethodContextExtractor</returns>
        public static IMethodContextExtractor<Object> ThisExtractor = new ThisExtractorInternal();

        /// <summary>
        /// Holds only the index it was given, so one instance can be shared between threads.
        /// </summary>
        private class ArgumentExtractorInternal : IMethodContextExtractor<Object>
        {
          private readonly int _arg;

          public ArgumentExtractorInternal(int arg)
          {
            _arg = arg;
          }

          public Object Get(IMethodContext methodContext)
          {
            // What the index refers to, and how out-of-range values are handled, are decided by
            // the IMethodContext implementation.
            return methodContext.GetParameterValue(_arg);
          }
        }

        /// <summary>
        /// Get an extractor that will return a specific method argument.
        /// </summary>
        /// /// <param name="arg">The number of the argument to return. Remember
        /// that the 0th argument is the "this" object, so 0 and 1 will both
        /// return the same value.</param>
        public static IMethodContextExtractor<Object> ArgumentExtractor(int arg)
        {
            // A new extractor is created on every call; callers may cache the result.
            return new ArgumentExtractorInternal(arg);
        }
    }
}
