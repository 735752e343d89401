using StringBuilder = System.Text.StringBuilder;

namespace com.alvirel.ee.service.analytics.writer
{
	/// <summary>
	/// A Stats MBean view for the <seealso cref="com.alvirel.ee.service.analytics.writer.WriterMaster WriterMaster"/> class
	/// to facilitate its use in an MBean Server.<p> Stats can be obtained using response attribute methods or can be
	/// written to a log result but not both since this would duplicate stats. Ensure that only logging OR MBean response
	/// methods are used to record stats.
	/// </summary>
	public interface WriterMasterMBean
	{
		/// <summary>
		/// Read these stats through the MBean or through logging, never both, or counts get
		/// duplicated.
		/// </summary>
		bool isSinkRunning();

		int getNumPendingMessages();

		int getNumFreeBuffers();

		int getBufferSizeBytes();

		long getNumSentMessages();

		long getNumSendErrors();

		/// <summary>
		/// Resets the send and error counters to zero.
		/// </summary>
		void clearCounters();
	}
}
