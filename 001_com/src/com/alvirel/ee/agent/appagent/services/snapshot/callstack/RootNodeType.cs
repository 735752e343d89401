namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
    /// <summary>
	/// Enumeration describing the types of root call graph nodes available.
	/// </summary>
	public enum RootNodeType
    {
        /// <summary>
        /// Marks the root element as being interceptor triggered.
        /// </summary>
        INTERCEPTOR,

        /// <summary>
        /// Marks the root element as being the original process root (that invoked main).
        /// </summary>
        ROOT,

        /// <summary>
        /// Marks the root element as being a custom activity provided via transaction custom activity API.
        /// </summary>
        CUSTOM
    }
}
