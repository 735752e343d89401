namespace com.alvirel.ee.util.spi
{
	/// <summary>
	/// Interface defining methods that will be called alongwith the block and wait 
	/// time recording.
	/// The block and wait times are recorded by taking a snapshot of the value of a variable
	/// that can provide us with useful information about the block and wait time at a particular instant.
	/// Often times, we need to do some cleaning up jobs or "correction" after taking a sample 
	/// of that variable.
	/// For example,
	/// we take a snapshot of the amount of time that the JVM is blocked. After our measurement
	/// has been done, we must notify the JVM that the next reading should start afresh. Without this, 
	/// the value that we give for any subsequent reads would be "cumulative".
	/// 
	/// The classes that wish to notify the system about the new time need to implement this interface.
	/// For example, AgentRequestContext can now implement the method "setBlockWaitAndCPUTimestamp", and then
	/// call into the JVM to re-initialize the time counters.
	/// </summary>
	/// <see cref= "AgentThreadMXBeanProvider"/>
	public interface BlockAndWaitTimeSettable
	{
		/// <summary>
		/// Receives the block, wait and CPU timestamps taken together, so the next reading can
		/// restart from them rather than add to them. The implementer takes care of that reset.
		/// </summary>
		void setBlockWaitAndCpuTimestamps(long blockTimestamp, long waitTimestamp, long cpuTimestamp);
	}
}
