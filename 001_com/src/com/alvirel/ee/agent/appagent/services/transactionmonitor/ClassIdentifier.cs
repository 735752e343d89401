/*
 * Entry point candidate lookup that ignores the instrumentation handle and the stack dump and
 * always returns a new, empty list.
 */
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
	using StackElement = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.StackElement;
	using Instrumentation = AlviRel.Utils.Wrappers.Instrumentation;
	using StackTraceElement = AlviRel.Utils.Wrappers.StackTraceElement;

	public class ClassIdentifier
	{

		internal static ICollection<StackElement> getEntryPointCandidates(Instrumentation instrumentation, StackTraceElement[] currentDump)
		{
			return new List<StackElement>();
		}

	}

}
