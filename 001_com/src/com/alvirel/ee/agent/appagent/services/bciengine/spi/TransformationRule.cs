/*
 * Pairs a delegate that builds an interceptor with an optional context, and bases equality and
 * hashing on that context alone.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.bciengine.spi
{
    public class TransformationRule : AClassTransformationRule
    {
        /// <summary>
        /// Called each time an interceptor is requested, so whether a fresh instance comes back is
        /// up to the delegate.
        /// </summary>
        public delegate AFastTrackedMethodInterceptor InterceptorConstructor();

        private readonly InterceptorConstructor _interceptorConstructor;
        private readonly ATransformationRuleContext _transformationRuleContext;

        /// <summary>
        /// Leaves the context null, so any two rules built this way are equal and both hash to
        /// zero, whatever their delegates.
        /// </summary>
        public TransformationRule(InterceptorConstructor interceptorConstructor)
        {
            _interceptorConstructor = interceptorConstructor;
        }

        public TransformationRule(InterceptorConstructor interceptorConstructor,
            ATransformationRuleContext transformationRuleContext)
        {
            _interceptorConstructor = interceptorConstructor;
            _transformationRuleContext = transformationRuleContext;
        }

        /// <summary>
        /// Invokes the delegate on every call rather than caching its result.
        /// </summary>
        public AFastTrackedMethodInterceptor getInterceptor()
        {
            return _interceptorConstructor();
        }

        public ATransformationRuleContext getTransformationRuleContext()
        {
            return _transformationRuleContext;
        }

        public override int GetHashCode()
        {
            // Uses only the context, as Equals does; a rule without a context hashes to zero.
            return _transformationRuleContext == null ? 0 : _transformationRuleContext.GetHashCode();
        }

        public override bool Equals(Object rhs)
        {
            if (rhs == null)
                return false;
            if (this == rhs)
                return true;

            var other = rhs as TransformationRule;
            // The contexts are compared with ==, which on this static type is reference identity.
            // Rules are equal only when they share one context object or both have none; the
            // delegates are never compared.
            return other != null && _transformationRuleContext == other._transformationRuleContext;
        }
    }
}
