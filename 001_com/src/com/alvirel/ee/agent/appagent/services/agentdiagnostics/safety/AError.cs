/*
 * Abstract base for cacheable error records: subclasses must supply value equality, hashing and
 * text form, plus release and a recycle flag.
 */
using com.alvirel.ee.agent.util;
using System;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{
    public abstract class AError : IAgentCacheable
    {
        public abstract override Boolean Equals(Object o);

        public abstract override int GetHashCode();
        public abstract override String ToString();
        public abstract void release();
        public abstract void setCanRecycle(Boolean canRecycle);
        public abstract Boolean canRecycle();
    }
}
