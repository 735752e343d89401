namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	/// <summary>
	/// An interface which defines the contract for providing memory usage information.
	/// </summary>
	public interface IMemoryUsageProvider : IBootMemoryUsageProvider
	{
	  /// <summary>
	  /// Returns the count of minor garbage collections that occurred since the agent has started.
	  /// </summary>
	  long getMinorGCCount();

	  /// <summary>
	  /// Returns the count of major garbage collections that occurred since the agent has started.
	  /// </summary>
	  long getMajorGCCount();

	  /// <summary>
	  /// Unlike the GC counters, heap usage comes back as a MemoryUsage rather than a long.
	  /// </summary>
	  AlviRel.Utils.Wrappers.MemoryUsage getHeapMemoryUsage();
	}
}
