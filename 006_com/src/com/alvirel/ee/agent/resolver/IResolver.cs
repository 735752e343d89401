/*
 * Common resolver contract, also runnable: a name, an async flag, cleanup after a run, a success
 * check and cancellation.
 */
using System;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.resolver
{
	public interface IResolver : IRunnableWrapper
	{
		System.String getName();
		
		System.Boolean resolveAsync();
		
		void cleanUpAfterRun();
		
		System.Boolean resolutionSucceeded();
		
		void cancelResolution();
	}
}
