namespace com.alvirel.ee.agent.appagent.services.bciengine.spi.filters
{
    /// <summary>
    /// Name and loader matching only; any subclass or superclass needs its own filter.
    /// </summary>
    public abstract class ABasicClassFilter : ABaseFilter
    {
        /// <summary>
        /// Matches a class by name and class loader only. Cannot match a subclass or superclass bycontract, instead use MatchClassHierarchyAncestorFilter
        /// </summary>
        /// <param name="basicClassInfo">The class loader in which this class resides and the fully qualified class name in binary form i.e. using '/' over '.'</param>
        public abstract bool matchClass(BasicClassInfo basicClassInfo);
    }
}
