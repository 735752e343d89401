using System;
using com.alvirel.ee.agent.util.pool;
 
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    /// <summary>
    /// PayLoad wrapper usually for HTTP request information.
    /// </summary>
	public interface IMatchPointPayload : IPooledObject
	{
		/// <returns> true if this information have to be released after the BT information to which it belongs has ended. </returns>
		System.Boolean shouldReleaseOnEnclosingTransactionEnd();

		/// <summary>
		/// This is just a flag for indication that this info should be released when BT ends. </summary>
		/// <param name="releaseOnEnclosingTransactionEnd"> true to indicate that. </param>
		void setReleaseOnEnclosingTransactionEnd(System.Boolean releaseOnEnclosingTransactionEnd);
	}
}
