/*
 * Prints a set of exit calls, passed as an object, under a header message.
 */
using System;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.datastructures
{
	public interface IPrintHandler
	{
		void print(System.Object exitCalls, System.String logMsgHeader);
	}
}
