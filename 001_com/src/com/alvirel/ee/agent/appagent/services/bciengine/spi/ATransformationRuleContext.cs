/*
 * Has subclasses supply equality and hashing through _equals and _hashCode. The sealed Equals
 * handles reference identity, null and exact runtime type in one place, so _equals is only ever
 * given another instance of the same concrete type.
 */
namespace com.alvirel.ee.agent.appagent.services.bciengine.spi
{
    public abstract class ATransformationRuleContext
    {
        protected internal abstract bool _equals(ATransformationRuleContext other);

        protected internal abstract int _hashCode();

        public sealed override bool Equals(object o)
        {
            if (this == o) return true;

            // Comparing GetType exactly means instances of two different subclasses are never
            // equal, even if their fields match.
            if (o == null || this.GetType() != o.GetType()) return false;

            return _equals((ATransformationRuleContext)o);
        }

        public sealed override int GetHashCode()
        {
            return _hashCode();
        }
    }
}
