using AlviRel.Common.Translation;
using System;

namespace com.alvirel.ee.agent.appagent.services.bciengine.spi.filters.complex.identification
{
    /// <summary>
    /// Subclasses and superclasses must be declared explicitly with their own filter.
    /// </summary>
    public class MatchClassNameIdentificationFilter : ClassFilter
    {
        /// <summary>
        /// The class name argument is not stored.
        /// </summary>
        [JavaNotImplemented]
        public MatchClassNameIdentificationFilter(String className) { }
    }
}
