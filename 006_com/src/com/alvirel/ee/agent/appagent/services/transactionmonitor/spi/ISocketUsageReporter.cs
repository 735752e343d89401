/*
 * Reports socket read and write counts, times and byte totals; areStatsAvailable says whether
 * these figures can be relied on at all.
 */
using System;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.spi
{
	public interface ISocketUsageReporter
	{
		System.Int32 getNumSocketReads();
		
		System.Int64 getSocketReadTime();
		
		System.Int64 getSocketReadBytes();
		
		System.Int32 getNumSocketWrites();
		
		System.Int64 getSocketWriteTime();
		
		System.Int64 getSocketWriteBytes();
		
		System.Boolean areStatsAvailable();
	}
}
