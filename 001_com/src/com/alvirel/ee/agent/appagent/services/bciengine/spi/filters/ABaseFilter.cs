/*
 * Root filter type; preLoadReferencedClasses is an overridable hook, empty here.
 */
using AlviRel.Common.Translation;

namespace com.alvirel.ee.agent.appagent.services.bciengine.spi.filters
{
    public abstract class ABaseFilter
    {
        [JavaNotImplemented]
        public virtual void preLoadReferencedClasses() { }
    }
}
